/*
 * Turns on each camera in the serialized _camera list when AllActiveCamera is called; it never
 * disables any.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
	public class LoadingCamController : MonoBehaviour 
	{
        [SerializeField]
        protected List<Camera> _camera = new List<Camera>();

		public void AllActiveCamera()
		{
            for (int i = _camera.Count, n = 0; n < i; n ++)
            {
                _camera[n].enabled = true;
            }
		}
	}
}
