/*
 * Maps a backward-axis value onto Movement with the sign inverted relative to the forward command:
 * positive moves backward and negative moves forward. The value is stored as the y of the shared
 * analog vector.
 */
using UnityEngine;
using TELRATO.Input;
using TELRATO.Input.Command;
namespace TELRATO.Command
{
    public class GunshipMoveBackwardCommand : ICommand
    {
        private Movement _move;
        public GunshipMoveBackwardCommand(Movement move, ECommand value)
        {
            _move = move;
            _keyValue = (int)value;
        }

        public override void Execute(float intensity)
        {
            //부스터 사용중 충돌판정 방지 1
            if (_move._bUsingBoost == true)
            {
                // While Movement reports a boost in use, all input is ignored so movement does not
                // fight the boost.
                return;
            }

            // A zero value changes nothing here; stopping forward and back motion is left to the
            // forward command's zero branch.
            if (Mathf.Abs(intensity) > 0f)
            {
                // Copies the vector, replaces only y and writes it back, keeping the x set by the
                // right command.
                Vector2 analogue = _move._vAnalogue;
                analogue.y = intensity;
                _move._vAnalogue = analogue;

                if (intensity > 0)
                {
                    _move.MoveBackward();
                }
                else if (intensity < 0)
                {
                    _move.MoveForward();
                }
            }
        }
    }
}
