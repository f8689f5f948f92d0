/*
 * Shows the selected gunship's name, model name and icon; SetData overwrites all three together.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TELRATO.UI;

namespace TELRATO
{
    public class Panel_StageSelectGunshipInfo : Panel
    {
        [Serializable]
        public class Inspactor
        {
            public Text _gunshipName;
            public Text _modelName;
            public Image _gunshipIcon;
        }

        /// <summary>
        /// All three references must be assigned in the inspector, since SetData writes to them
        /// unchecked.
        /// </summary>
        [SerializeField]
        Inspactor _inspactor = new Inspactor();

        // ============================================================================= //
        public void SetData( string gunshipName, string modelName, Sprite icon )
        {
            _inspactor._gunshipName.text = gunshipName;
            _inspactor._modelName.text = modelName;
            _inspactor._gunshipIcon.sprite = icon;            
        }
    }
}
