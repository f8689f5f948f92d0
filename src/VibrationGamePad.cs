/*
 * Drives two independent motor curves, small and large, looked up from tables when Vibration is
 * called and then advanced by Update through a fixed sequence: hold the initial rotation, blend to
 * middle, hold, blend to final, hold, end. Each motor keeps its own phase, rotation, elapsed time
 * and timer, and passes them by ref into the shared VibrateMotor step. Once both motors reach End,
 * the manager's Priority is reset to 0.
 */
using UnityEngine;

namespace TELRATO
{
    public class VibrationGamePad : VibrationInputBase
    {
        /// <summary>
        /// Each motor's phase holds the enum's default value until Vibration sets it to Init.
        /// </summary>
        private ECycleType _eSmallCycle;
        private ECycleType _eLargeCycle;

        private VibrationMotorElem _SmallMotor = null;
        private VibrationMotorElem _LargeMotor = null;

        private StopWatchTimer _SmallMotorTimer = new StopWatchTimer();
        private StopWatchTimer _LargeMotorTimer = new StopWatchTimer();

        private float _fSmallRotation = 0.0f;
        private float _fSmallElapsedTime = 0.0f;

        private float _fLargeRotation = 0.0f;
        private float _fLargeElapsedTime = 0.0f;

        public VibrationGamePad() : base()
        {
        }

        public override void Vibration(VibrationsElem elem)
        {
            base.Vibration(elem);

            // Requests with VibrationType 1 return here, leaving any running motor curves
            // untouched.
            if (elem.VibrationType == 1)
            {
                return;
            }

            // A motor whose table lookup returns null keeps its previous element and phase, so
            // only a motor that is found restarts.
            VibrationGamePadElem eGrp = Singleton<TableManager>.instance.vibrationGamePadTable.FindIndex(elem.VibrationIndex);
            if (eGrp != null)
            {
                VibrationMotorElem smallMotor = Singleton<TableManager>.instance.vibrationSmallMotorTable.FindIndex(eGrp.SmallMotorIndex);
                if (smallMotor != null)
                {
                    _SmallMotor = smallMotor;
                    _fSmallRotation = _SmallMotor.InitRotation;
                    _SmallMotorTimer.Start(_SmallMotor.InitRotationTime);
                    _eSmallCycle = ECycleType.Init;
                }

                VibrationMotorElem largeMotor = Singleton<TableManager>.instance.vibrationLargeMotorTable.FindIndex(eGrp.LargeMotorIndex);
                if (largeMotor != null)
                {
                    _LargeMotor = largeMotor;
                    _fLargeRotation = _LargeMotor.InitRotation;
                    _LargeMotorTimer.Start(_LargeMotor.InitRotationTime);
                    _eLargeCycle = ECycleType.Init;
                }
            }
        }

        /// <summary>
        /// Advances one motor by one frame. Hold phases wait on the timer. Transition phases add
        /// Time.deltaTime and interpolate with ft = elapsed / transition time, so 0.25 s into a 1 s
        /// transition gives ft 0.25. Lerp starts from the current rotation each frame, and the
        /// phase snaps exactly to its target once ft reaches 1.
        /// </summary>
        private void VibrateMotor(ref ECycleType type, ref VibrationMotorElem elem, StopWatchTimer timer, ref float fRotation, ref float fElapsedTime)
        {
            switch (type)
            {
                case ECycleType.Init:
                    {
                        if (timer.IsTimedOut())
                        {
                            // Elapsed time is reset so the following transition measures from
                            // zero.
                            fElapsedTime = 0;
                            timer.Stop();
                            type = ECycleType.TransitionToMiddle;
                        }
                    }
                    break;
                case ECycleType.TransitionToMiddle:
                    {
                        fElapsedTime += Time.deltaTime;
                        // With a TransitionTimeToMid of 0, ft becomes infinite after any nonzero
                        // frame time, so this phase finishes on its first frame.
                        float ft = fElapsedTime / elem.TransitionTimeToMid;
                        fRotation = Mathf.Lerp(fRotation, elem.MidRotation, ft);
                        if (ft >= 1)
                        {
                            fElapsedTime = 0;
                            timer.Stop();
                            fRotation = elem.MidRotation;
                            timer.Start(elem.MidRotationTime);
                            type = ECycleType.Middle;
                        }
                    }
                    break;
                case ECycleType.Middle:
                    {
                        if (timer.IsTimedOut())
                        {
                            timer.Stop();
                            type = ECycleType.TransitionToFinal;
                        }
                    }
                    break;
                case ECycleType.TransitionToFinal:
                    {
                        fElapsedTime += Time.deltaTime;
                        float ft = fElapsedTime / elem.TransitionTimeToFinal;
                        fRotation = Mathf.Lerp(fRotation, elem.FinalRotation, ft);
                        if (ft >= 1)
                        {
                            fElapsedTime = 0.0f;
                            timer.Stop();
                            fRotation = elem.FinalRotation;
                            timer.Start(elem.FinalRotationTime);
                            type = ECycleType.Final;
                        }
                    }
                    break;
                case ECycleType.Final:
                    {
                        if (timer.IsTimedOut())
                        {
                            timer.Stop();
                            fElapsedTime = 0.0f;
                            fRotation = 0.0f;
                            type = ECycleType.End;
                            // Assigning null through ref clears the caller's _SmallMotor or
                            // _LargeMotor field. End, and any phase not listed here, matches no
                            // case and does nothing.
                            elem = null;
                        }
                    }
                    break;

            }
        }

        public override void Update()
        {
            // On GearVR or Daydream no motor advances, so every phase stays where it is.
            if (Framework.instance._platform == Framework.Platform.GearVR || Framework.instance._platform == Framework.Platform.Daydream )
            {
                return;
            }

            VibrateMotor(ref _eSmallCycle, ref _SmallMotor, _SmallMotorTimer, ref _fSmallRotation, ref _fSmallElapsedTime);
            VibrateMotor(ref _eLargeCycle, ref _LargeMotor, _LargeMotorTimer, ref _fLargeRotation, ref _fLargeElapsedTime);

            // Priority is cleared only when both motors are at End together.
            if (_eSmallCycle == ECycleType.End && _eLargeCycle == ECycleType.End)
            {
                Singleton<VibrationMgr>.instance.Priority = 0;
            }
        }
    }
}
