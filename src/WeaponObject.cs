using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// 무기 정보와 부착된 오브잭트 정보
    /// 
    /// </summary>
    public class WeaponObject
    {
        /// <summary>
        /// 등록된 무기의 정보
        /// </summary>
        public WeaponElem _weaponElem = null;

        /// <summary>
        /// Time stamp set when the weapon is attached.
        /// </summary>
        public float _fAttachTime;

        /// <summary>
        /// 부착된 무기의 GameObject
        /// </summary>
        public List<GameObject> _listObj = new List<GameObject>();

        /// <summary>
        /// Materials of the attached objects, kept beside _listObj.
        /// </summary>
        public List<Material> _listMaterial = new List<Material>();
    }
}
