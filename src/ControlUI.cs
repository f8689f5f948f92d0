/*
 * Control options panel. On Start it selects the toggle in each group that matches the values
 * stored in OptionMgr. Its handlers are called from the UI and write a new choice only when it
 * differs from the current value. A control-type change also switches the input controller, resets
 * the gunship's analogue input and re-initialises the gunship weapon buttons.
 */
using UnityEngine;
using UnityEngine.UI;

//-----------------------------------------------------------------------------
// class
//-----------------------------------------------------------------------------
namespace TELRATO
{
    //-----------------------------------------------------------------------------
    // class
    //-----------------------------------------------------------------------------   	
    public class ControlUI : SlidePanel
    {
        /// <summary>
        /// In each group, the option value is the Toggle's position among the results of
        /// GetComponentsInChildren, so the child order must match the option values.
        /// </summary>
        public ToggleGroup _tglType;
        public ToggleGroup _tglSensitivityH;
        public ToggleGroup _tglSensitivityV;
        public ToggleGroup _tglInverse;

        /// <summary>
        /// OnOk does nothing while this is null.
        /// </summary>
        GameObject _pOptionUI;

        void Start()
        {
            // Enum and bool options become toggle indices. For the inverse flag, true maps to
            // index 1 and false to 0.
            ToggleGroupOn( _tglType, (int)Singleton<OptionMgr>.instance.ControlType );
            ToggleGroupOn(_tglInverse, (Singleton<OptionMgr>.instance.Inverse) ? 1 : 0 );
            ToggleGroupOn(_tglSensitivityH, Singleton<OptionMgr>.instance.HorizontalSensitivity );
            ToggleGroupOn(_tglSensitivityV, Singleton<OptionMgr>.instance.VerticalSensitivity );
        }

        /// <summary>
        /// Turns on the toggle at the given child index and ignores an index past the child count.
        /// It only sets isOn, so switching the other toggles off is left to the ToggleGroup.
        /// </summary>
        void ToggleGroupOn(ToggleGroup group, int index)
        {
            var list = group.GetComponentsInChildren<Toggle>();
            if ( index < list.Length )
            {
                if ( null != list[index])
                {
                    list[index].isOn = true;
                }
            }
        }

        public void OnOk()
        {
            if (null == _pOptionUI)
            {
                return;
            }
            _pOptionUI.SetActive(false);
        }

        /// <summary>
        /// Returns early when the requested type is already active, and also on Special campaign
        /// stages, which keep their current input type.
        /// </summary>
        public void OnControlType(int index)
        {
            if ((int)GameManager.instance._eInputType == index)
            {
                return;
            }
            if ( Singleton<CampaignManager>.instance.StageType == EStageType.Special )
            {
                return;
            }
            // The gunship's analogue input is reset to Vector2.one only when it has a
            // UserMovement. The weapon buttons are then re-initialised.
            InGameUI.controlmanager.Change((EInputType)index);
            UserMovement userMovement = GameManager.instance._gunshipObject.GetComponent<UserMovement>();
            if( null != userMovement )
            {
                userMovement._vAnalogue = Vector2.one;
            }
            InGameUI.gunshipWeaponButtonUI.Init();
        }

        public void OnSensitivityH(int index)
        {
            if (Singleton<OptionMgr>.instance.HorizontalSensitivity == index)
            {
                return;
            }
            Singleton<OptionMgr>.instance.HorizontalSensitivity = index;
        }

        public void OnSensitivityV(int index)
        {
            if (Singleton<OptionMgr>.instance.VerticalSensitivity == index)
            {
                return;
            }
            Singleton<OptionMgr>.instance.VerticalSensitivity = index;
        }

        /// <summary>
        /// The stored value is the negation of the argument: passing true stores false in both
        /// GameManager and OptionMgr. The early return compares GameManager against that negated
        /// value, so OptionMgr is written only on a change.
        /// </summary>
        public void OnInversionOfControl(bool _Inversion)
        {
            if (GameManager.instance.InversionOfControl == !_Inversion)
            {
                return;
            }
            GameManager.instance.InversionOfControl = !_Inversion;
            Singleton<OptionMgr>.instance.Inverse = !_Inversion;
        }
    }
}
