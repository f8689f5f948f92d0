/*
 * Routes vibration requests to one backend chosen at Start and ticks that backend each frame.
 * Vibrate looks the request up in the vibrations table and plays it only if its priority is at
 * least the stored Priority. The shown switch picks _VibrationGamepad for every input type.
 */
using UnityEngine;
namespace TELRATO
{
    public class VibrationMgr : Singleton<VibrationMgr>
    {
        public VibrationGamePad _VibrationGamepad;
        public VibrationMobile _VibrationMobile;
        VibrationInputBase _ActiveInput = null;
        public System.Int32 Priority { get; set; }

        public void Initialize()
        {
        }

        void Start()
        {
            _VibrationGamepad = new VibrationGamePad();
            _VibrationMobile = new VibrationMobile();

            switch (GameManager.instance._eInputType)
            {
                case EInputType.SamsungGamepad:
                    _ActiveInput = _VibrationGamepad;
                    break;
                default:
                    _ActiveInput = _VibrationGamepad;
                    break;
            }
        }

        public void Vibrate(int index)
        {
            if (!GameManager.instance.Vibrate)
                return;

            if (GameManager.instance._eInputType == EInputType.SamsungGamepad)
                return;


            VibrationsElem ele = Singleton<TableManager>.instance.vibrationsTable.FindIndex(index);
            if (ele == null)
            {
                Priority = 0;
                return;
            }
            else
            {
                // A lower-priority request is dropped and resets Priority to 0, so the next
                // request plays whatever its level: with Priority 3, a level-2 request is skipped
                // and a later level-1 request plays.
                if (Priority > ele.Priority)
                {
                    Priority = 0;
                    return;
                }
                else
                {
                    Priority = ele.Priority;
                }
            }
            if(_ActiveInput != null)
            {
                _ActiveInput.Vibration(ele);
            }
        }

        void Update()
        {
            // Unlike Vibrate, this checks for a missing GameManager before reading the setting.
            if (GameManager.instance != null && !GameManager.instance.Vibrate)
                return;

            if (_ActiveInput != null)
            {
                _ActiveInput.Update();
            }
        }
    }
}
