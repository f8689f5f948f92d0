/*
 * Shared base for partner slots: a background whose sprite follows a slot state, a name text, and
 * a click callback that reports the slot's Index.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class PartnerSlotBase : MonoBehaviour
    {    
        public Image    _ImageBG = null;
        public Sprite[] _spriteState = null;
        public Text     TextName = null;
        public System.Action<int> OnSlotHandler;

        public int Index { get; set; }
        public int CardIndex{ get; set; }
        public int CardGrade { get; set; }

        public virtual void Clear() { 
            SetSlotState(ESlotState.Normal); 
        }

        public virtual void SetSlotState(ESlotState state)
        {
            // The state's integer value indexes _spriteState, so the array needs one sprite per
            // state, in enum order.
            _ImageBG.sprite = _spriteState[(int)state];
        }

        public void OnHandler()
        {
            if (OnSlotHandler != null)
                OnSlotHandler(Index);

        }
    }
}
