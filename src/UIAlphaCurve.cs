/*
 * Fades the alpha of every Image and Text found under this object at Awake, moving it from the
 * start value to the target value of one serialized AlphaInfo entry along that entry's curve.
 * Update advances playback each frame along one of two paths. ProcessAnimation plays a single
 * entry once and then fires the end callback. ProcessAnimationLoop cycles through all entries in
 * order. Nothing animates until Awake has cached the graphics and entry count and Play or PlayLoop
 * has set the play flag. LastAnimation jumps straight to an entry's target alpha and stops
 * playback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class UIAlphaCurve : MonoBehaviour
	{
		[System.Serializable]
		public class AlphaInfo
		{
			public AnimationCurve _animationCurve;
			public float _start;
			public float _target;
			public bool _UseLoop;
		}

		private bool _play;
		private bool _awake;
		private int _playIndex;
		/// <summary>
		/// Normalized progress in the range 0 to 1, advanced by deltaTime times _speed.
		/// </summary>
		private float _playTime;

		/// <summary>
		/// Entry count captured at Awake; the loop path wraps _playIndex at this value, so entries
		/// added later are not cycled through.
		/// </summary>
		private int _count;

		private System.Action _endAction;

		[SerializeField]
		private float _speed = 1.0f;

		[SerializeField]
		private List<AlphaInfo> _animationInfo = new List<AlphaInfo>();

		[SerializeField]
		private bool _loop;

		private Image[] _images;
		private Text[] _texts;

		public float PlayTime()
		{
			return _playTime;
		}

		public bool IsPlay()
		{
			return _play;
		}

		private void Awake()
		{
			Image[] imageList = this.GetComponentsInChildren<Image>();
			_images = imageList;

			Text[] texts = this.GetComponentsInChildren<Text>();
			_texts = texts;

			_count = _animationInfo.Count;
			_awake = true;
		}

		public void Play(int playIndex = 0, System.Action endAction = null)
		{
			// An index at or beyond the entry count is ignored, and any current playback is left
			// as it was.
			if (_animationInfo.Count <= playIndex)
				return;

			_playIndex = playIndex;
			_play = true;
			_playTime = 0.0f;
			this._endAction = endAction;

			// Applies a first step at once, so alpha changes in the same frame that Play is
			// called.
			ProcessAnimation();
		}

		public void PlayLoop()
		{
			this._playIndex = 0;
            this._play = true;
            this._playTime = 0.0f;
		}

		public void ProcessAnimationLoop()
		{
			if (_play == false)
				return;

			if (_awake == false)
				return;

			// Once progress reached 1 on an earlier frame, this frame only moves to the next entry
			// and wraps to 0 after the last. With 3 entries, index 2 goes back to 0.
			if (_playTime >= 1.0f)
			{
				this._playTime = 0f;
				this._playIndex++;

				if (this._playIndex >= this._count)
				{
					this._playIndex = 0;
				}
				return;
			}

			// With _speed 2 and a 0.1 s frame, progress rises by 0.2, so one entry takes about 0.5
			// s.
			_playTime += Time.deltaTime * this._speed;

			if (_playTime > 1.0f)
				_playTime = 1.0f;

			float evaluate = _animationInfo[_playIndex]._animationCurve.Evaluate(_playTime);

			// Blends linearly by the curve value: start 0, target 1 and curve 0.25 give alpha
			// 0.25. Curve values outside 0 to 1 overshoot the range.
			float animation = _animationInfo[_playIndex]._start + (evaluate * (_animationInfo[_playIndex]._target - _animationInfo[_playIndex]._start));

			Color color = new Color();

            for (int i = 0; i < _images.Length; i++)
            {
				color = this._images[i].color;
				color.a = animation;
				this._images[i].color = color;
			}
            for (int i = 0; i < _texts.Length; i++)
            {
				color = this._texts[i].color;
				color.a = animation;
				this._texts[i].color = color;
			}
		}

		public void ProcessAnimation()
		{
			if (_play == false)
				return;

			if (_awake == false)
				return;

			// Completion is handled one frame after progress is clamped to 1, so the final alpha
			// is drawn before the callback runs.
			if (_playTime >= 1.0f)
			{
				_play = false;
				_playTime = 0.0f;

				if (_endAction != null)
				{
					// The callback is cleared before it is invoked, so a Play call made from
					// inside it keeps its new callback.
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

			float animation = _animationInfo[_playIndex]._start + (evaluate * (_animationInfo[_playIndex]._target - _animationInfo[_playIndex]._start));



			Color color = new Color();

            for (int i = 0; i < _images.Length; i++)
            {
				color = this._images[i].color;
				color.a = animation;
				this._images[i].color = color;
			}
            for (int i = 0; i < _texts.Length; i++)
            {
				color = this._texts[i].color;
				color.a = animation;
				this._texts[i].color = color;
			}
		}

		public void LastAnimation(int PlayIndex)
		{
			this._play = false;
			_playIndex = PlayIndex;
			float animation = this._animationInfo[_playIndex]._target;
			Color color = new Color();
			for (int i = 0; i < _images.Length; i++)
			{
				color = this._images[i].color;
				color.a = animation;
				this._images[i].color = color;
			}

			for (int i = 0; i < _texts.Length; i++)
			{
				color = this._texts[i].color;
				color.a = animation;
				this._texts[i].color = color;
			}
		}

		public void Update()
		{
			// _loop picks the path every frame; PlayLoop alone does not set it.
			if (this._loop)
			{
				this.ProcessAnimationLoop();
			}
			else
			{
				this.ProcessAnimation();
			}	
		}

		public void Stop()
		{
			this._play = false;
		}
	}
}
