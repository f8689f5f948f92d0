using UnityEngine;

namespace TELRATO
{
	// 유닛에 대한 데미지.
    public class UnitDamage
    {
        public UnitDamage()
        {
           
        }
        public Unit _unit;       
        public float _fDamage;        
        public Vector3 _vPos = new Vector3();   
        public int _iCameraEffectIndex;         
        public int _iVibrationEffectIndex;
        public string _strAttackUnitName = string.Empty;

        public Unit _attackUnit;
        public float DamageRange { get; set; }
        public float DamageDistance { get; set; }
        public int _iAmmoSetIndex;
        /// <summary>
        /// Never set by the merge code in FormulaManager; it stays false unless other code sets it.
        /// </summary>
        public bool _suicide = false;   
        public EWeaponType WeaponType { get; set; }
	}

	///WorldObj에 대한 데미지.
    public class WorldObjDamage
    {
        public WorldObjDamage()
        {

        }
        /// <summary>
        /// 데미지를 받는 대상 오브젝트
        /// </summary>
        public WorldObject worldObj { get; set; }   
        
        /// <summary>
        /// 적용되는 데미지 수치
        /// </summary>
        public float damage { get; set; }

        /// <summary>
        /// 파괴되는 무기에 대한 피해 효과 월드상의 position
        /// </summary>
        public Vector3 hitPos { get; set; } 
        /// <summary>
        /// 해당 월드상의 오브젝트가 맞을때 카메라 스크린상에 처리되는 인덱스값
        /// </summary>
        public int cameraEffectIndex { get; set; }  
        /// <summary>
        /// 해당 월드상에 오브젝트가 맞을때 컨트롤러가 떨리는 인덱스값
        /// </summary>
        public int vibrationEffectIndex { get; set; }   
        public Unit attackUnit { get; set; }    
        public int ammoSetIndex { get; set; }   
        public float range { get; set; }    
        public float distance { get; set; } 
        public EWeaponType weaponType { get; set; } 

        /// <summary>
        /// Resets to defaults; weaponType goes back to Bullet, not to a zero or unset value.
        /// </summary>
        public void Clear()
        {
            worldObj = null;
            damage = 0.0f;
            hitPos = Vector3.zero;
            cameraEffectIndex = 0;
            vibrationEffectIndex = 0;
            attackUnit = null;
            ammoSetIndex = 0;
            range = 0.0f;
            distance = 0.0f;
            weaponType = EWeaponType.Bullet;
        }
    }
}
