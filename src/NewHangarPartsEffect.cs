/*
 * Holds an effect type and three colours, with defaults, as fields set on a component.
 */
using UnityEngine;

namespace TELRATO
{
    public class NewHangarPartsEffect : MonoBehaviour
    {
        public GunshipModelManager.EEffectType _EffectType;
        public Color _DefaultColor = Color.black;
        public Color _EffectColor = Color.yellow;
        public Color _WeaponEffectColor = Color.yellow;
    }
}
