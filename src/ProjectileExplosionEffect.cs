using UnityEngine;

/// <summary>
/// Holds only the effect reference set in the inspector. It has no logic of its own.
/// </summary>
public class ProjectileExplosionEffect : MonoBehaviour 
{
	/// <summary>
	/// Explosion effect to pop when the projectile hits
	/// </summary>
	public GameObject m_Effect;
}
