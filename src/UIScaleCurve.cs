/*
 * Scales this object's RectTransform uniformly on all three axes from a start value to a target
 * value of one serialized entry, following that entry's curve. Play picks the entry and Update
 * advances it. An optional callback runs when playback finishes, and LastAnimation snaps to the
 * target scale and stops.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
	public class UIScaleCurve : MonoBehaviour
	{
		[System.Serializable]
		public class AlphaInfo
		{
			public AnimationCurve _animationCurve;
			public float _start;
			public float _target;
		}

		private bool _play;
		private int _playIndex;
		private float _playTime;

		private System.Action _endAction;

		[SerializeField]
		private float _speed = 1.0f;

		[SerializeField]
		private List<AlphaInfo> _animationInfo = new List<AlphaInfo>();

		private RectTransform _rectTransform;

		private void Awake()
		{
			this._rectTransform = this.GetComponent<RectTransform>();
		}

		public void Play(int playIndex = 0, System.Action endAction = null)
		{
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

			// The callback is kept after it runs, so the next finish calls it again unless Play
			// replaces it.
			if (_playTime >= 1.0f)
			{
				_play = false;
				_playTime = 0.0f;

				if (_endAction != null)
				{
					_endAction();
				}
				return;
			}

			_playTime += Time.deltaTime * this._speed;

			if (_playTime > 1.0f)
				_playTime = 1.0f;

			float evaluate = _animationInfo[_playIndex]._animationCurve.Evaluate(_playTime);

			float animation = _animationInfo[_playIndex]._start + (evaluate * (_animationInfo[_playIndex]._target - _animationInfo[_playIndex]._start));

			// Start 0.5, target 1 and curve 0.5 give a scale of 0.75 on every axis.
			_rectTransform.localScale = new Vector3(animation, animation, animation);
		}

		public void LastAnimation(int PlayIndex)
		{
			this._play = false;
			_playIndex = PlayIndex;
			float animation = this._animationInfo[_playIndex]._target;
			_rectTransform.localScale = new Vector3(animation, animation, animation);
		}

		public void Update()
		{
			ProcessAnimation();
		}
	}
}
