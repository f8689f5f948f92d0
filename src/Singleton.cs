/*
 * Gives a MonoBehaviour type one shared instance, found in the scene on first use and cached.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;

    public static T GetInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(T)) as T;

                // Returns null when no object of type T exists in the scene.
                if (instance == null) return null;
            }

            return instance;
        }
    }

	public static bool IsExist()
    {
        // Checks only the cached field without searching the scene, so it stays false until
        // GetInstance has found an instance.
        if (instance == null) return false;
        else return true;
    }
}
