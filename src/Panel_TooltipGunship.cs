/*
 * A tooltip panel whose Name and Desc properties read and write its two serialized labels
 * directly. Each label must be assigned before its property is used.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_TooltipGunship : Panel_ITooltip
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
