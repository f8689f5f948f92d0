/*
 * A tooltip panel with Name, Info and Desc properties, each reading and writing the text of its
 * own serialized label and doing nothing else. Setting one property leaves the other two labels
 * unchanged. Every label must be assigned in the inspector before its property is used.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_TooltipSpecialSkill : Panel_ITooltip
    {
        [SerializeField]
        private Text _name = null;
        public string Name
        {
            get
            {
                return _name.text;
            }
            set
            {
                _name.text = value;
            }
        }


        [SerializeField]
        private Text _info = null;
        public string Info
        {
            get
            {
                return _info.text;
            }
            set
            {
                _info.text = value;
            }
        }

        [SerializeField]
        private Text _desc = null;
        public string Desc
        {
            get
            {
                return _desc.text;
            }
            set
            {
                _desc.text = value;
            }
        }

    }
}
