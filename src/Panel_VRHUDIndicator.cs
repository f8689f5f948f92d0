/*
 * Drives a VR HUD indicator panel. Callers push pitch and roll marker positions, a booster gauge
 * fill and the booster state, and read the inspector's hide time and indicator length.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class Panel_VRHUDIndicator : UI.Panel
	{
		[Serializable]
		public class Inspector
		{
			public RectTransform PitchPoint;
			public RectTransform RollPoint;
			public float IndicatorLength;
			public GameObject BoosterObject;
			public Image BoosterGauge;
			public Image BoosterState;
			public float BoostHideTime = 3.0f;
		}

		[SerializeField]
		public Inspector _inspector;

		/// <summary>
		/// Last values applied. They start at 0 and false, so a first call with 0 or false changes
		/// nothing on screen.
		/// </summary>
		private float	_rate;
		private bool	_boosterActive;

		public override void Start()
		{
			base.Start();
		}

		public void	SetBoostGauge( float rate )
		{
			if( _rate != rate )
			{
				_rate					= rate;
				_inspector.BoosterGauge.fillAmount = rate;
			}
		}
		public void	SetPitch( Vector3 vPos )
		{
			_inspector.PitchPoint.localPosition = vPos;
		}
		public void	SetRoll( Vector3 vPos )
		{
			_inspector.RollPoint.localPosition = vPos;
		}
		/// <summary>
		/// Shows the booster state image at full opacity when active and at half opacity when not,
		/// keeping its colour channels.
		/// </summary>
		public void				SetVisibleBoosterState( bool active )
		{
			if( _boosterActive == active )
				return;

			_boosterActive						= active;
			var color							= _inspector.BoosterState.color;
			color.a								= active ? 1.0f : 0.5f;
			_inspector.BoosterState.color		= color;
		}
		public void				SetVisibleBooster( bool visible )
		{
			_inspector.BoosterObject.SetActive( visible );
		}
		public float			GetBoostHideTime()
		{
			return _inspector.BoostHideTime;
		}
		public float			GetIndicatorLength()
		{
			return _inspector.IndicatorLength;
		}
		public bool				Visible
		{
			get { return _gameObject.activeSelf; }
			set { _gameObject.SetActive(value); }
		}
	}
}
