/*
 * Owns the scene state machine, registers one Entity per scene type on the first Initialize, and
 * records the current and previous scene type around each switch. Callers run Initialize before
 * ChangeState, then call UpdateProcess each frame so the active state can advance. The
 * CampaignPlay and Cutscene instances are also exposed as public fields.
 */
using UnityEngine;
using TELRATO.Common;

namespace TELRATO.Scene.Switcher
{
    public class Base
    {
        public EType _currType { get; protected set; }
        public EType _prevType { get; protected set; }
        public CampaignPlay _campaignPlay;
        public Cutscene _cutscene;

        private StateMachine<EType, Entity> _stateMachine = new StateMachine<EType, Entity>();

        public Base()
        {
           
        }

        public void Initialize()
        {

            _currType = EType.None;
            _prevType = EType.None;

            // A second Initialize only resets the two types. The states registered on the first
            // call are kept, so nothing is added twice.
            if(_stateMachine._States.Count > 0)
            {
                return;
            }

            _stateMachine.AddState(EType.Login, new Login(EType.Login));
            _stateMachine.AddState(EType.Lobby, new Lobby(EType.Lobby));
            _cutscene = new Cutscene(EType.Cutscene);
            _stateMachine.AddState(EType.Cutscene, _cutscene);
            _campaignPlay = new CampaignPlay(EType.CampaignPlay);
            _stateMachine.AddState(EType.CampaignPlay, _campaignPlay);
            _stateMachine.AddState(EType.PVPPlay, new PVPPlay(EType.PVPPlay));
            _stateMachine.AddState(EType.Intro, new Intro(EType.Intro));
            _stateMachine.AddState(EType.ReStart, new Restart(EType.ReStart));
        }

        public void ChangeState(EType sceneType, bool onStep = true, object factor = null)
        {
            // Switching to the scene that is already current is ignored; RechangeState is the way
            // to re-enter it.
            if(_currType == sceneType)
            {
                return;
            }

            // The two types are updated after the switch, so during it _currType still names the
            // scene being left.
            _stateMachine.ChangeState(sceneType, onStep, factor);
            _prevType = _currType;
            _currType = sceneType;
        }

        public void RechangeState(bool onStep = true, object factor = null)
        {
            _stateMachine.ChangeState(_currType, onStep, factor);
            // _currType is left unchanged, so afterwards _prevType equals _currType.
            _prevType = _currType;
        }

        public void UpdateProcess()
        {
            _stateMachine.Update();
        }
    }
}
