/*
 * Shows or hides the left and right scroll buttons from the horizontal scroll position. It
 * rechecks on every scroll change and after OnClickSwipe jumps to a given position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ScrollSwipe : MonoBehaviour
{
	public ScrollRect _scrollRect;
	public GameObject _scrollMoveButtonLeft;
	public GameObject _scrollMoveButtonRight;

	void Start()
	{
		_scrollRect.horizontalNormalizedPosition = 0;

		_scrollRect.onValueChanged.AddListener(delegate(Vector2 vec)
		{
			ScrollValueChange();
		});
	}

	public void ScrollValueChange()
	{
		if(_scrollMoveButtonLeft == null || _scrollMoveButtonRight == null)
			return;

		// At 0.9 or more only the left button shows; at 0.1 or less only the right one shows; in
		// between both show.
		if(_scrollRect.horizontalNormalizedPosition >= 0.9f)
		{
			if(!_scrollMoveButtonLeft.activeSelf)
				_scrollMoveButtonLeft.SetActive(true);
			
			if(_scrollMoveButtonRight.activeSelf)
				_scrollMoveButtonRight.SetActive(false);
		}
		else if(_scrollRect.horizontalNormalizedPosition <= 0.1f)
		{
			if(_scrollMoveButtonLeft.activeSelf)
				_scrollMoveButtonLeft.SetActive(false);
			
			if(!_scrollMoveButtonRight.activeSelf)
				_scrollMoveButtonRight.SetActive(true);
		}
		else
		{
			if(!_scrollMoveButtonLeft.activeSelf)
				_scrollMoveButtonLeft.SetActive(true);
			
			if(!_scrollMoveButtonRight.activeSelf)
				_scrollMoveButtonRight.SetActive(true);
		}

		// When the content is narrower than the screen, the right button is hidden whatever the
		// position.
		if(_scrollRect.content.sizeDelta.x < Screen.width && _scrollMoveButtonRight.activeSelf == true)
			_scrollMoveButtonRight.SetActive(false);
	}

	/// <summary>
	/// 클릭 시 scroll position (w)
	/// </summary>
	public void OnClickSwipe(float swipe)
	{
		// swipe is a normalized position: 0 is the left end and 1 is the right end.
		_scrollRect.horizontalNormalizedPosition = swipe;

		// 동적으로 버튼 활성화
		ScrollValueChange();
	}
}
