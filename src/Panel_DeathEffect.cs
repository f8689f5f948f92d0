/*
 * Plays a full-screen fade with a blinking warning. FadeIn fades the effect image, and FadeOut
 * fires _callbackEndEvent and then fades the black image. Update drives both fades each frame
 * through a StopWatchTimer, scaling alpha by the timer's progress weight toward the alpha the
 * image had when the fade began. The warning text and backgrounds blink every frame regardless of
 * fade state, until FadeAllStop is set. _targetAlpha and _currentImage are shared between the fade
 * calls and Update, so a later fade call replaces the image being faded.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	[Serializable]
	public class DisplayDeathEffectInfo
	{
		public float FadeInTime = 3.0f;
		public float BlinkTime = 10.0f;
		public float FadeOutTime = 5.0f;
	}
	
	[Serializable]
	public class Inspactor
	{
		public Image _EffectImage;
		public Image _WarningBG;
		public Image _WarningTextBG;
		public Text  _WarningText;
		public Image _EffectImageBlack;
	}
	
	public class Panel_DeathEffect : TELRATO.UI.Panel   
	{
		public System.Action _callbackEndEvent;
		
		[SerializeField]
		private Inspactor _inspactor = new Inspactor();			
		public DisplayDeathEffectInfo _deathInfo = new DisplayDeathEffectInfo();
		
		private StopWatchTimer _timer = new StopWatchTimer();
		
		public bool FadeEnd {get; set;}
		public bool FadeAllStop {get; set;}
		
		private float _targetAlpha = 0.0f;
		private float _fElapsedTime 	= 0f;
		private Image _currentImage = null;
		public override void Awake()
		{
			base.Awake();
			
			// Both images become a square whose side is the longer screen dimension; for example,
			// 1920x1080 gives 1920x1920.
			int rMaxSize = Mathf.Max(Screen.width, Screen.height);
			if(_inspactor._EffectImageBlack != null)
				ModifyResize(_inspactor._EffectImageBlack, rMaxSize, rMaxSize);
			ModifyResize(_inspactor._EffectImage, rMaxSize, rMaxSize);
			
			if(_inspactor._EffectImageBlack != null)
				_inspactor._EffectImageBlack.gameObject.SetActive(false);
		}
		
		private void ModifyResize(Image image, int w, int h)
		{
			RectTransform _rect = image.GetComponent<RectTransform>();
			if(_rect != null)
			{
				_rect.sizeDelta = new Vector2(w, h);
			}
		}
		
		public void FadeIn()
		{
			if(_inspactor == null)
				return;
			
			FadeEnd = false;
			
			if(_inspactor._EffectImage != null)
			{
				// The image's authored alpha is kept as the end value, because from the next frame
				// UpdateFade overwrites the color with that alpha scaled by progress.
				_targetAlpha = _inspactor._EffectImage.color.a;
				_currentImage = _inspactor._EffectImage;
			}
			
			_timer.Start(_deathInfo.FadeInTime);
			FadeAllStop = false;
		}
		
		public void FadeOut()
		{
			_timer.Stop();
			FadeEnd = false;
			
			if(_inspactor._EffectImageBlack != null)
			{
				_inspactor._EffectImageBlack.gameObject.SetActive(true);
				_targetAlpha = _inspactor._EffectImageBlack.color.a;
				_currentImage = _inspactor._EffectImageBlack;
			}
			
			// The end callback fires when the fade-out starts, not when it finishes.
			if(_callbackEndEvent != null)
			{
				_callbackEndEvent();
			}
			
			_timer.Start(_deathInfo.FadeOutTime);
			FadeAllStop = false;
		}
		
		void Update()
		{
			if(FadeAllStop)
				return;
			
			BlinkText();
			
			if(FadeEnd)
				return;
			
			// When time runs out, alpha snaps to the target and FadeEnd halts further fade work.
			// Blinking keeps going because it runs before this check.
			if (_timer.IsStarted() && _timer.IsTimedOut())
			{
				Color temp = _currentImage.color;
				_currentImage.color = new Color(temp.r, temp.g, temp.b, _targetAlpha);
				
				FadeEnd = true;
			}
			else 
			{			
				UpdateFade();
			}
		}
		
		void UpdateFade()
		{
			if (_inspactor._EffectImage == null || _currentImage == null)
			{
				FadeEnd = true;
				return;
			}
			
			Color temp = _currentImage.color;
			
			// Example: a target alpha of 0.8 with a progress weight of 0.5 gives an alpha of 0.4.
			float targetAlpha = (float)_timer.GetProgressWeight() * _targetAlpha;		

			_currentImage.color = new Color(temp.r, temp.g, temp.b, targetAlpha);

		}
		
		// 경고문을 점멸 시키도록
		private void BlinkText()
		{
			_fElapsedTime += Time.deltaTime;
			
			// BlinkTime acts as an angular speed: with 10, the absolute sine goes
			// bright-dark-bright every π/10, about 0.31 s. The absolute sine already lies in 0..1,
			// so the clamp never changes it.
			float blink = Mathf.Abs(Mathf.Sin(_fElapsedTime * _deathInfo.BlinkTime));
			Color color = Color.white;
			
			blink = Mathf.Clamp(blink,0,1);
			color.a = blink;
			
			if(_inspactor._WarningText != null)
				_inspactor._WarningText.color = color;
			if(_inspactor._WarningTextBG != null)
				_inspactor._WarningTextBG.color = color;
			if(_inspactor._WarningBG != null)
				_inspactor._WarningBG.color = color;
		}
	}
}
