/*
 * Stage list button that shows a localized name and one of three states: locked, in progress or
 * complete.
 */
using UnityEngine;
using TELRATO;
using UnityEngine.UI;


public class StageItem : MonoBehaviour {
    public int index;

	public Text _textStage;
    /// <summary>
    /// Shared by all items and built once, on the first Initialize: entry 0 is black at 0.9 alpha
    /// and entry 2 is black at 0.6 alpha.
    /// </summary>
    static Color[] _LabelColor;

    public GameObject complateObj;
    public Text complateLabel;
    public GameObject lockObj;
    public Text lockLabel;
    Button _button;
    // Use this for initialization
    public void Initialize(EEpiState state)
    {
       _button = GetComponent<Button>();
        if (_LabelColor == null)
        {
            _LabelColor = new Color[3];
            _LabelColor[0] = Color.black; _LabelColor[0].a = 0.9f;
            _LabelColor[1] = new Color32(245, 164, 9, 255);
            _LabelColor[2] = Color.black; _LabelColor[2].a = 0.6f;
        }

        complateLabel.text = TELRATO.Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.StageSelect_Complete);
        lockLabel.text = TELRATO.Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.StageSelect_Lock);

        SetState(state);

    }

	public void SetLabel(int index) {
        _textStage.text = TELRATO.Singleton<TableManager>.instance.language.GetLanguage(index);
        
    }

	/// <summary>
	/// Needs Initialize first, since that caches the Button and the colors. Lock disables the
	/// button, dims the label and shows the lock mark. Ing and Complate enable it with the normal
	/// color, and only Complate shows the completion mark. Any other value changes nothing.
	/// </summary>
	public void SetState(EEpiState state)
    {
        switch (state)
        {
            case EEpiState.Lock:
                _button.enabled = false;
                _textStage.color = _LabelColor[2];
                lockObj.SetActive(true);
                complateObj.SetActive(false);
                break;

            case EEpiState.Ing:
                _button.enabled = true;
                _textStage.color = _LabelColor[0];
                lockObj.SetActive(false);
                complateObj.SetActive(false);
                break;

            case EEpiState.Complate:
                _button.enabled = true;
                _textStage.color = _LabelColor[0];
                lockObj.SetActive(false);
                complateObj.SetActive(true);
                break;
        }

    }
}
