/*
 * Each instance registers itself with MissionAreaObjectManager on Awake, calling the manager's
 * Init first every time.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO
{
    public class MissionAreaObject : MonoBehaviour
    {
        public float _radius = 0;
        public List<string> _Tag = new List<string>();

        void Awake()
        {
            Singleton<MissionAreaObjectManager>.instance.Init();
            Singleton<MissionAreaObjectManager>.instance.AddMissionAreaObject(this);
        }
    }
}
