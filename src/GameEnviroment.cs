/*
 * Holds global game-state flags in a singleton and relays pause changes to subscribers. Setting
 * isPauseGame pushes the new value to every registered callback, and registering a callback
 * immediately hands it the current pause state, so subscribers stay in sync regardless of when
 * they register.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace TELRATO {
    public class GameEnviroment : TSingleton<GameEnviroment>{
        private bool _pauseGame;
        private bool _inputEnable;
        private bool _shutter;
        private bool _adjust;
        
        public bool isPauseGame {
            get {
                return  _pauseGame;
            }set {
                _pauseGame  = value;
                // Broadcasts on every assignment, even when the value is unchanged.
                BroadcastPauseGame(value);
            }
        }

        public bool isShutter {
            get {
                return _shutter;
            }set {
                _shutter = value;
                
            }
        }

        public bool isCheckAdjust {
            get {
                return _adjust;
            }set {
                _adjust = value;
            }
        }

        public bool isTutorial {
            get { 
                return _inputEnable;
            }set {
                _inputEnable = value;
            }
        }

        /// <summary>
        /// Subscribers to pause changes; each delegate is stored at most once.
        /// </summary>
        private List<Action<bool>> _callback = new List<Action<bool>>();


        public GameEnviroment() {
        }

        public override void Release() {
            base.Release();
            // Drops all subscribers, so later pause changes reach only callbacks registered
            // afterwards.
            _callback.Clear();
        }

        public void RegisterEventCallback(Action<bool> action) {
            if(!IsExist()) {
                return;
            }

            if(!_callback.Contains(action)) {
                _callback.Add(action);
                // Only a first-time registration is invoked, receiving the current pause state.
                action.Invoke(_pauseGame);
            }
        }

        public void UnRegisterEventCallback(Action<bool> action) {
            if(!IsExist()) {
                return;
            }

            if(_callback.Contains(action)) {
                _callback.Remove(action);
            }
        }

        public void BroadcastPauseGame(bool pause) {
            foreach(Action<bool> act in _callback) {
                act.Invoke(pause);
            }
        }

    }
}
