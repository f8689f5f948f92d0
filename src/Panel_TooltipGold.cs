/*
 * A tooltip panel whose Name property reads and writes the text of its serialized _name label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_TooltipGold :
        Panel_ITooltip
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
    }
}
