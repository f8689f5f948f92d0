/*
 * Base MonoBehaviour that caches the object's name, instance ID and GameObject in Awake so
 * subclasses can read them directly, and exposes virtual Start, Update and death for them to
 * override.
 */
using UnityEngine;

using TELRATO.SmallTask;

public class UnitBase : MonoBehaviour
{
    [HideInInspector]
    public int cachedInstanceID = 0;
    [HideInInspector]
    public GameObject cachedGameObject = null;
    [HideInInspector]
    public string cachedName = string.Empty;

    [Header("[UnitBase]")]
    public bool IsDetectable = true;

    protected virtual void Awake()
    {
        cachedName = name;
        cachedInstanceID = GetInstanceID();
        cachedGameObject = gameObject;
    }

    protected virtual void Start()
    {

    }

    protected virtual void Update()
    {

    }

    public virtual bool death { get; set; }
}
