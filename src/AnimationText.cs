/*
 * Animates numeric Text labels so they count from a start value to a target over about one second.
 * AddText registers a label with its starting number, AniText sets a new target by list position
 * and marks it active, and UpdateTextAni, called every frame, advances each active entry.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace TELRATO {
    public class TextAniData {
        public float _time;
        public int _ori;
        public int _value;
        public int _end;
        public int _mod;
        public bool _active;
        public Text _textUI;
    }

    public class AnimationText {
        private List<TextAniData> _textList = new List<TextAniData>();

        public void UpdateTextAni() {

            for(int i = 0; i < _textList.Count; ++i) {
                // Entries keep animating while _active is set, until the target is reached.
                if (_textList[i]._active) {
                    // Progress is the distance times elapsed seconds, floored; with _ori 10 and
                    // _end 20, after 0.5 s _value is 5 and the label reads 15.
                    _textList[i]._mod = _textList[i]._end - _textList[i]._ori;
                    _textList[i]._time += Time.deltaTime;
                    _textList[i]._value = Mathf.FloorToInt(_textList[i]._mod * _textList[i]._time);

                    _textList[i]._textUI.text = (_textList[i]._ori + _textList[i]._value).ToString();
                    // After a second the label snaps to the exact target, which becomes the start
                    // of the next count.
                    if (_textList[i]._time >= 1) {
                        _textList[i]._textUI.text = _textList[i]._end.ToString();
                        _textList[i]._time = 0;
                        _textList[i]._value = 0;
                        _textList[i]._ori = _textList[i]._end;
                        _textList[i]._active = false;
                    }
                }
            }
        }

        public void AddText(Text text, int startNum) {
            TextAniData t = new TextAniData();
            t._ori = startNum;
            t._textUI = text;
            _textList.Add(t);
        }

        public void AniText(int iIndex, int endNum) {
            if (_textList.Count <= 0)
                return;

            // A new entry's _end is 0, so asking it to count to 0 does nothing.
            if (_textList[iIndex]._end == endNum)
                return;

            _textList[iIndex]._end = endNum;
            _textList[iIndex]._active = true;
        }
    }
}
