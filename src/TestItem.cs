using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// Lifecycle methods are empty.
	/// </summary>
	public class TestItem : MonoBehaviour
	{
		void Awake()
		{

		}

		void Start()
		{

		}

		// Update is called once per frame
		void Update()
		{

		}
	}
}
