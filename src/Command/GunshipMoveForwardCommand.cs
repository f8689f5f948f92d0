/*
 * Maps a forward-axis value onto Movement: positive moves forward and negative moves backward. The
 * value becomes the y of the shared analog vector, and zero calls MoveNoneFB to stop forward and
 * back motion. Calls are ignored while Movement reports a boost in use.
 */
using UnityEngine;
using TELRATO.Input;
using TELRATO.Input.Command;
namespace TELRATO.Command
{
    public class GunshipMoveForwardCommand : ICommand
    {
        private Movement _move;
        public GunshipMoveForwardCommand(Movement move, ECommand value)
        {
            _move = move;
            _keyValue = (int)value;
        }

        public override void Execute(float intensity)
        {
            //부스터 사용중 충돌판정 방지 1
            if (_move._bUsingBoost == true)
            {
                // Returning before the zero branch means motion is not stopped here while boosting
                // either.
                return;
            }

            if (Mathf.Abs(intensity) > 0f)
            {
                // Reads the vector, edits y and writes it back, so the x component from the right
                // command is kept.
                Vector2 analogue = _move._vAnalogue;
                analogue.y = intensity;
                _move._vAnalogue = analogue;

                if (intensity > 0)
                {
                    _move.MoveForward();
                }
                else if (intensity < 0)
                {
                    _move.MoveBackward();
                }
            }
            else
            {
                _move.MoveNoneFB();
            }
        }
    }
}
