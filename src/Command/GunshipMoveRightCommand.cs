/*
 * Maps a horizontal value onto Movement, always recording its absolute value first. Any nonzero
 * input cancels a dodge and sets the x of the shared analog vector before moving right or left. A
 * zero value either keeps updating a dodge's horizontal speed or stops sideways motion.
 */
using UnityEngine;
using TELRATO.Input;
using TELRATO.Input.Command;
namespace TELRATO.Command
{
    public class GunshipMoveRightCommand : ICommand
    {
        private Movement _move;
        public GunshipMoveRightCommand(Movement move, ECommand value)
        {
            _move = move;
            _keyValue = (int)value;
        }

        public override void Execute(float intensity)
        {
            // Recorded before the boost check, so it stays current even while boosting; for
            // example, -0.6 stores 0.6.
            _move._rightIntensity = Mathf.Abs(intensity);

            //부스터 사용중 충돌판정 방지 2
            if (_move._bUsingBoost == true)
            {
                return;
            }

            if (Mathf.Abs(intensity) > 0)
            {
                // Fresh stick input overrides an active dodge.
                if (_move.MoveDodge != eMoveDodge.None)
                {
                    _move.MoveDodge = eMoveDodge.None;
                }

                Vector2 analogue = _move._vAnalogue;
                analogue.x = intensity;
                _move._vAnalogue = analogue;

                if (intensity > 0)
                {
                    _move.MoveRight();
                }
                else if (intensity < 0)
                {
                    _move.MoveLeft();
                }
            }
            else
            {
                // With no input, a running dodge keeps its speed update only when the input type
                // is the enum's default value; otherwise left-right motion stops.
                if (_move.MoveDodge != eMoveDodge.None && GameManager.instance._eInputType == default(EInputType))
                {
                    _move.UpdateTargetHorizontalSpeed();
                }
                else
                {
                    _move.MoveNoneLR();
                }
            }
        }
    }
}
