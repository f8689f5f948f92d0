/*
 * Drives the gunship booster from an analog value. Above 0.3 it switches on both the engine
 * booster and the Movement boost, resending that on every such call, and switches both off once
 * when the value falls back.
 */
using UnityEngine;
using TELRATO.Input;
using TELRATO.Input.Command;
namespace TELRATO.Command
{
    public class GunshipBoostCommand : ICommand
    {
        private Movement _move;
        bool _press = false;

        public GunshipBoostCommand(Movement move, ECommand value)
        {
            _move = move;
            _keyValue = (int)value;
        }

        public override void Execute(float intensity)
        {
            // Boost input is ignored entirely during special stages.
            if(Singleton<CampaignManager>.instance.StageType == EStageType.Special)
            {
                return;
            }
            if (intensity > 0.3f)
            {
                GameManager.Player._engineMgr.BoosterButton(true);
                _move.OnBoost(true);
                _press = true;
            }
            else
            {
                // Only the first call after a press turns boost off, so idle input does not keep
                // resending it.
                if(_press == true)
                {
                    _press = false;
                    GameManager.Player._engineMgr.BoosterButton(false);
                    _move.OnBoost(false);
                }
            }
        }
    }
}
