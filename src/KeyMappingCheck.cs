/*
 * Shows in a Text the name of the last joystick button pressed, polling "joystick button 0"
 * through "joystick button 19" every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KeyMappingCheck : MonoBehaviour {
    Text _text;
    List<string> _buttons = new List<string>();

    // Use this for initialization
    void Start () {
        _text = this.GetComponent<Text>();
        for (int i = 0; i < 20; ++i) {
            _buttons.Add("joystick button " + i);
        }
    }
	
    // Update is called once per frame
    void Update () {
        for (int i = 0; i < _buttons.Count; ++i) {
            if (Input.GetKeyDown(_buttons[i])) {
                // When several go down in one frame, the highest index is shown.
                _text.text = _buttons[i];
            }
        }
    }
}
