/*
 * A tooltip panel whose Name and Info properties pass straight through to its two serialized
 * labels. Every getter and setter dereferences its label, so both labels must be assigned in the
 * inspector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_TooltipSPItem : Panel_ITooltip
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
    }
}
