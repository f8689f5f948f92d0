/*
 * Key 1 loads "ObjectPool/Cube" through the ResourceManager singleton and asserts on null; key 2
 * finds an active object named "Cube" and passes it to ResourceManager.ReturnObject.
 */
using UnityEngine;
using TELRATO;

public class TestObjectPool : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Alpha1))
		{
			GameObject pGameObject = TELRATO.Singleton<ResourceManager>.instance.LoadResource<GameObject>("ObjectPool/Cube", true);
			if (pGameObject == null)
			{
				DEBUG.Assert(false);
			}
		}

		if (Input.GetKeyDown(KeyCode.Alpha2))
		{
			GameObject pGameObject = GameObject.Find("Cube");
			if (pGameObject != null)
			{
				ResourceManager.ReturnObject(pGameObject);
			}
		}
	}
}
