/*
 * Lazily created singleton that loads every sprite under two Resources paths on first access and
 * finds sprites by name.
 */
using UnityEngine;

public class Icon {
    private static Icon instance;
    UnityEngine.Sprite[] _Icon;
    UnityEngine.Sprite[] _Icon2;

    public UnityEngine.Texture texture1;
    public UnityEngine.Texture texture2;

    protected Icon() {
        _Icon = Resources.LoadAll<Sprite>("UI/Icon/M_FE_WeaponIcon_R0");
        _Icon2 = Resources.LoadAll<Sprite>("UI/Icon/M_FE_WeaponIcon_R1");
    }

    public static Icon GetInstance() {
        if (instance == null) {
            instance = new Icon();
        }
        return instance;
    }

    /// <summary>
    /// Searches the first set before the second, so on duplicate names the first set wins; returns
    /// null when no sprite matches.
    /// </summary>
    public Sprite ChangeIcon(string name) {
        for (int i = 0; i < _Icon.Length; ++i) {
            if (_Icon[i].name == name) {
                return _Icon[i];
            }
        }
        for (int i = 0; i < _Icon2.Length; ++i) {
            if(_Icon2[i].name == name) {
                return _Icon2[i];
            }
        }
        return null;
    }
}
