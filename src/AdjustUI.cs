/*
 * Runs a timed calibration countdown. Once OnAdjustPanel starts it, each frame hides the phone
 * image, shows the number image and records the device acceleration. When _fAdjustTime seconds
 * have passed, it averages the samples. It then zeroes the current camera, clears the camera's
 * Adjust flag, turns off blur, hides itself and unpauses the game. Start must run first, because
 * it caches the child components by name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class AdjustUI : MonoBehaviour
	{
        private Image _phoneImage;
        private Text _Text;

        private Image _numImage;

		/// <summary>
		/// Set by OnAdjustPanel; both this and _bAdjustPanel must be true for the countdown to
		/// advance.
		/// </summary>
		private bool                _bAdjustStart = false;
		private float               _fAdjustDeltaTime = 0.0f;
		public float                _fAdjustTime = 3.0f;
		public bool                 _bAdjustPanel = true;
		/// <summary>
		/// Countdown digits: index 2 is shown at start, index 1 after a third of _fAdjustTime and
		/// index 0 after two thirds; with 3 s that is at 1 s and 2 s.
		/// </summary>
		public Sprite[]             _aSpriteNum = new Sprite[3];
		private List<Vector3>       _listAdjustVector = new List<Vector3>();

		void Start()
		{
			_phoneImage 	= transform.Find("Image").GetComponent<Image>();
			_Text 			= transform.Find("Text").GetComponent<Text>();
			_numImage 		= transform.Find("Num Image").GetComponent<Image>();
			_Text.text   = TableManager.instance.language.GetLanguage(EStrIndex.Battle_BattleNotify1);
		}

		void OnEnable()
		{

		}

		void OnDisable()
		{

		}

		void Update()
		{
			UpdateAdjustPanel();
		}

		void UpdateAdjustPanel()
		{
			if (_bAdjustPanel == false || _bAdjustStart == false)
				return;

			_fAdjustDeltaTime += Time.deltaTime;
			if (_phoneImage.enabled == true)
				_phoneImage.enabled = false;
			if (_numImage.enabled == false)
				_numImage.enabled = true;
			_Text.text = TableManager.instance.language.GetLanguage(EStrIndex.Battle_BattleNotify2);

			// A sample is added before the time check, so the list holds at least one entry when
			// it is averaged.
			_listAdjustVector.Add(UnityEngine.Input.acceleration);
			if ( _fAdjustDeltaTime >= _fAdjustTime)
			{
				Vector3 vector = new Vector3();
				for ( int i = 0; i < _listAdjustVector.Count; ++i  )
				{
					vector += _listAdjustVector[i];
				}
				// Mean of all samples, with z clamped to [-0.8, 0.8]; for example, two samples
				// with z -0.9 average to -0.9 and are clamped to -0.8.
				Vector3 adjustVector = vector/ (float)_listAdjustVector.Count;
				if ( adjustVector.z < -0.8f )
					adjustVector.z = -0.8f;
				if ( adjustVector.z > 0.8f )
					adjustVector.z = 0.8f;

				if ( CameraManager._Instance.CurrentCamera != null )
				{
					CameraManager._Instance.CurrentCamera.Zero();
					CameraManager._Instance.CurrentCamera.Adjust = false;
					CameraManager._Instance.SetBlurEnable(false);
				}

				// Clearing this stops further updates and lets a later OnAdjustPanel call start a
				// new run.
				_bAdjustPanel = false;
				gameObject.SetActive(false);

				GameEnviroment.instance.isPauseGame = false;
			}
			else if (_fAdjustDeltaTime >= (_fAdjustTime/3f)*2f)
			{
				_numImage.sprite = _aSpriteNum[0];
			}
			else if (_fAdjustDeltaTime >= (_fAdjustTime/3f))
			{
				_numImage.sprite = _aSpriteNum[1];
			}
		}

		public void OnAdjustPanel()
		{
			// Ignores the call while a run is already in progress.
			if (_bAdjustStart == true && _bAdjustPanel == true)
				return;

			GameEnviroment.instance.isPauseGame = false;
			CameraManager._Instance.SetBlurEnable(false);
			_bAdjustStart = true;
			_bAdjustPanel = true;
			_fAdjustDeltaTime = 0.0f;
			_numImage.sprite = _aSpriteNum[2];
		}
	}
}
