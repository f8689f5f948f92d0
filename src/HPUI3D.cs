/*
 * Draws a unit's health bar over its radar point. Each frame the bar copies the point's rotation
 * and sits half the point's scale plus 5 units up along its up axis. Its width equals the point's
 * scale and its height is a tenth of that. _tfHP is scaled in x by hp over maxHP.
 */
using UnityEngine;

namespace TELRATO
{
    public class HPUI3D : MonoBehaviour
    {
        public Transform _tfHP;

        private RadarPoint3D _radarPoint3D;
        private Unit _unit;

        public void Init(RadarPoint3D radarPoint3D, Unit unit)
        {
            _radarPoint3D = radarPoint3D;
            _unit = unit;

            Update();
        }

        void Update()
        {
            if(_unit == null)
            {
                ResourceManager.ReturnObject(gameObject);
                return;
            }

            transform.localRotation = _radarPoint3D.transform.localRotation;
            transform.position = _radarPoint3D.transform.position + _radarPoint3D.transform.up * (_radarPoint3D._fScale * 0.5f + 5f);
            transform.localScale = new Vector3(_radarPoint3D._fScale, _radarPoint3D._fScale * 0.1f, 1);

            // Float division, so 30 of 120 HP gives 0.25 and not 0.
            float hp = (float)_unit.hp / (float)_unit.maxHP;
            Vector3 scale = _tfHP.localScale;
            scale.x = hp;
            _tfHP.localScale = scale;
        }
    }
}
