/*
 * Base formula event whose virtual target getters return null and whose UpdateFormula clears the
 * given Result and returns true; subclasses override these. The nested Result holds the data for
 * one hit: damage, position, effect indexes, attacker and weapon details.
 */
namespace TELRATO
{
    using UnityEngine;

    public class FormulaEvent
    {
        public EFormulaType _eFormulaType;

        public virtual Unit GetTargetUnit() { return null; }
        public virtual WorldObject GetTargetWorldObj() { return null; }

        /// <summary>
        /// Result is a class, so ref lets an override replace the caller's instance as well as fill
        /// it in; the base version only resets it.
        /// </summary>
        public virtual bool UpdateFormula(ref Result ret)
        {
            ret.Clear();
            return true;
        }

        
        public class Result
        {
            public float damage { get; set; }
            public Vector3 hitPos { get; set; }
            public int cameraEffectIndex { get; set; }
            public int vibrationEffectIndex { get; set; }
            public string unitName { get; set; }
            public Unit attackUnit { get; set; }
            public float damageRange { get; set; }
            public float damageDistance { get; set; }
            public int ammoSetIndex { get; set; }
            public EWeaponType eWeaponType { get; set; }

            /// <summary>
            /// Sets every field to zero, empty, null or EWeaponType.None, so a reused Result
            /// carries nothing over from an earlier hit.
            /// </summary>
            public void Clear()
            {
                damage = 0f;
                hitPos = Vector3.zero;
                cameraEffectIndex = 0;
                vibrationEffectIndex = 0;
                unitName = string.Empty;
                attackUnit = null;
                damageRange = 0f;
                damageDistance = 0f;
                ammoSetIndex = 0;
                eWeaponType = EWeaponType.None;
            }
        }
    }
}
