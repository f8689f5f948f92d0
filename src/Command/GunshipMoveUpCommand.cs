/*
 * Maps a vertical value onto Movement. Nonzero input cancels any dodge, is stored in _upAnalogue,
 * and moves up for positive or down for negative values. Unlike the horizontal and forward
 * commands, it has no boost check.
 */
using UnityEngine;
using TELRATO.Input;
using TELRATO.Input.Command;
namespace TELRATO.Command
{
    public class GunshipMoveUpCommand : ICommand
    {
        private Movement _move;

        public GunshipMoveUpCommand(Movement move, ECommand value)
        {
            _move = move;
            _keyValue = (int)value;
        }

        public override void Execute(float intensity)
        {
            if (Mathf.Abs(intensity) > 0)
            {
                if (_move.MoveDodge != eMoveDodge.None)
                {
                    _move.MoveDodge = eMoveDodge.None;
                }

                _move._upAnalogue = intensity;

                if (intensity > 0)
                {
                    _move.MoveUp();
                }
                else if (intensity < 0)
                {
                    _move.MoveDown();
                }
            }
            else
            {
                // At rest, an active dodge under analog input keeps updating its vertical speed;
                // every other case stops up-down motion.
                if (_move.MoveDodge != eMoveDodge.None && GameManager.instance._eInputType == EInputType.Analog)
                {
                    _move.UpdateTargetVerticalSpeed();
                }
                else
                {
                    _move.MoveNoneUD();
                }
            }
        }
    }
}
