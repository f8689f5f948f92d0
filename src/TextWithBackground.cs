/*
 * Blinks a background image. While it is shown, Update flips the image object's active state about
 * every 0.1 seconds, and SetActive shows or hides it by setting its scale to one or zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextWithBackground : MonoBehaviour {
    public Text  text;
	public Image image;
	public Vector2 AddBgSize = new Vector2();

    GameObject _cachedGameObject;

    float _ElapsedTime     = 0.0f;
    float _Time = 0.1f;

    Vector3 _OnVector = Vector3.one;
    Vector3 _OffVector = Vector3.zero;
    bool _bShow = false;

    
    void Awake() 
    {
        _cachedGameObject = image.gameObject;
        _bShow = _cachedGameObject.activeSelf;
    }

    void Update() 
    {
        if( _bShow )
        {
            _ElapsedTime += Time.deltaTime;
            // Resetting to zero instead of subtracting _Time drops the overshoot, so each interval
            // lasts a little longer than _Time.
            if ( _ElapsedTime > _Time )
            {
                _cachedGameObject.SetActive( _cachedGameObject.activeSelf == false );
                _ElapsedTime = 0.0f;
            }
        }
    }
    
    public void SetActive( bool active )
    {
        _bShow = active;
        if ( active )
        {
            if( _cachedGameObject.transform.localScale != _OnVector )
            {
                _cachedGameObject.transform.localScale = _OnVector;
            }
        }
        else
        {
            if ( _cachedGameObject.transform.localScale != _OffVector )
            {
                _cachedGameObject.transform.localScale = _OffVector;
            }
        }

        _ElapsedTime = 0.0f;
    }

	void ResetSize()
	{
		// The background is larger than the text's preferred size by AddBgSize. For example, a
		// preferred width of 120 with AddBgSize.x of 20 gives a width of 140.
		if(null != image && null != text)
			image.rectTransform.sizeDelta = new Vector2(text.preferredWidth + AddBgSize.x, text.preferredHeight + AddBgSize.y);
	}
}
