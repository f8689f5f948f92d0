/*
 * Moves this object's RectTransform anchoredPosition from a start point to a target point of one
 * serialized entry, shaped by that entry's curve. Play selects the entry and starts playback,
 * Update steps it each frame, and an optional callback runs once the move finishes. LastAnimation
 * snaps to an entry's target and stops.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
	public class UIAnimationCurve : MonoBehaviour
	{
		[System.Serializable]
		public class AnimationInfo
		{
			public AnimationCurve _animationCurve;
			public Vector2 _startPos;
			public Vector2 _targetPos;
		}

		private bool _play;
		private int _playIndex;
		private float _playTime;

		private System.Action _endAction;

		[SerializeField]
		private float _speed = 1.0f;

		[SerializeField]
		private List<AnimationInfo> _animationInfo = new List<AnimationInfo>();

		private RectTransform _rectTransform;

		private void Awake()
		{
			this._rectTransform = this.GetComponent<RectTransform>();
		}

		public void Play(int playIndex = 0, System.Action endAction = null)
		{
			// An out-of-range index is ignored without changing the current playback.
			if (_animationInfo.Count <= playIndex)
				return;

			_playIndex = playIndex;
			_play = true;
			_playTime = 0.0f;
			this._endAction = endAction;

			ProcessAnimation();
		}

		public void ProcessAnimation()
		{
			if (_play == false)
				return;

			// Finishing happens on the frame after progress reaches 1, so the target position is
			// drawn before the callback.
			if (_playTime >= 1.0f)
			{
				_play = false;
				_playTime = 0.0f;

				if(_endAction != null)
				{
					System.Action endAction = _endAction;
					_endAction = null;
					endAction();
				}
				return;
			}

			_playTime += Time.deltaTime * this._speed;

			if (_playTime > 1.0f)
				_playTime = 1.0f;

			float evaluate = _animationInfo[_playIndex]._animationCurve.Evaluate(_playTime);

			// Interpolates per axis, for example start (0,0), target (100,50) and curve 0.5 give
			// (50,25).
			Vector2 animation = _animationInfo[_playIndex]._startPos + (evaluate * (_animationInfo[_playIndex]._targetPos - _animationInfo[_playIndex]._startPos));

			// A missing RectTransform skips the write but still lets progress and the callback
			// run.
			if (this._rectTransform != null)
			{
				this._rectTransform.anchoredPosition = animation;
			}
		}

		public void LastAnimation(int PlayIndex)
		{
			this._play = false;
			_playIndex = PlayIndex;
			Vector2 animation = this._animationInfo[_playIndex]._targetPos;
			if (this._rectTransform != null)
			{
				this._rectTransform.anchoredPosition = animation;
			}
		}

		public void Update()
		{
			ProcessAnimation();
		}
	}
}
