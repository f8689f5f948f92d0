/*
 * Mode card for the hangar mode select list; Set writes the mode name and subtitle into the two
 * labels and leaves _modeImage as it is.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Item_HangarModeSelectSlot : MonoBehaviour
    {
        [Serializable]
        public class Inspactor
        {
            [Header("[Image]")]
            public Image _modeImage;

            [Header("[Text]")]
            public Text _modeText;
            public Text _subTitle;
        }
        [SerializeField] Inspactor _inspactor = new Inspactor();

        public void Set(string modeName, string title)
        {
            _inspactor._modeText.text = modeName;
            _inspactor._subTitle.text = title;
        }
    }
}
