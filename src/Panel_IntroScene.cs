/*
 * Intro screen that sets description and progress text and plays background music from its own
 * instance of a serialized SoundSource prefab.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_IntroScene : TELRATO.UI.Panel
    {
        [System.Serializable]
        public class Inspactor
        {
            [SerializeField]
            public Text _desc;
            public Text _progress;
            public SoundSource _sound;
        }

        [SerializeField]
        private Inspactor _inspactor = new Inspactor();
        
        public Action _touchBtn;
        public SoundSource _sound;

        public override void Awake()
        {
            base.Awake();

            // Because this is a copy, SoundBGM plays and changes the instance held in the public
            // _sound field and leaves the inspector reference untouched.
            _sound = Instantiate(_inspactor._sound) as SoundSource;
        }

        public void SetDesc(string desc)
        {
            _inspactor._desc.text = desc;
        }

        public void SetProgress(string progress)
        {
            _inspactor._progress.text = progress;
        }

        public void SoundBGM()
        {
            _sound._bPlayOneShot = false;
            _sound.Play();
        }


        void OnTouch()
        {
            // _touchBtn must be assigned before this runs.
            _touchBtn();
        }

    }
}
