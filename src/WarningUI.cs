/*
 * Blinks a missile warning and a battle message. The Set methods turn each blink on or off, and
 * Update toggles the active state of each flagged box every time its blink interval is exceeded.
 */
using UnityEngine;

namespace TELRATO
{
	public class WarningUI : MonoBehaviour
	{
		public MessageBox battleMessage;
		public MessageBox missileWarning;


		public float missileWarningBlinkTime = 0.3f;//연출 시간
		private float _fCurMissileMessageBlinkTime = 0f;

		public float battleMessageBlinkTime = 0.5f;//연출 시간
		private float _fCurBattleMessageBlinkTime = 0f;

		//중요. update를 방어없이 반복해서 실행할수는 없음. 포대 미사일같은게 무한 생성경우 효과 누적됨.
		private bool _bShowMissileMessage = false;
		private bool _bShowBattleMessage = false;



		void Awake()
		{
			if (null != battleMessage) {
				battleMessage.SetActive (false);
			}

			if(null != missileWarning){
				missileWarning.SetActive(false);
			}

			if (null != missileWarning) {
				// The missile warning text is read from the language table once, here.
				missileWarning.text = Singleton<TableManager>.instance.language.
					GetLanguage (EStrIndex.Battle_MissileWarning);
			}
		}

		void Update()
		{
			//MissileWarning
			if (_bShowMissileMessage) {
				_fCurMissileMessageBlinkTime += Time.deltaTime;
				// The timer resets to zero on every toggle, so each visible or hidden phase lasts
				// just over the interval, for example 0.3 seconds.
				if (missileWarningBlinkTime < _fCurMissileMessageBlinkTime) {
					missileWarning.SetActive (!missileWarning.gameObject.activeSelf);
					_fCurMissileMessageBlinkTime = 0f;
				}
			}

			//BattleMessage
			if (_bShowBattleMessage) {
				_fCurBattleMessageBlinkTime += Time.deltaTime;
				if (battleMessageBlinkTime < _fCurBattleMessageBlinkTime) {
					battleMessage.SetActive (!battleMessage.gameObject.activeSelf);
					_fCurBattleMessageBlinkTime = 0f;
				}
			}
		}

		public void SetMissileWarning(bool show)
		{
			if (null == missileWarning) {
				return;
			}

			// Returns early when the box's visibility and the blink flag already match the
			// request.
			if (missileWarning.gameObject.activeSelf == show && _bShowMissileMessage == show) {
				return;
			}
				


			_bShowMissileMessage = show;
			// Turning the warning on does not show it at once; it appears at the first toggle in
			// Update.
			if (!show) {
				_fCurMissileMessageBlinkTime = 0f;
				missileWarning.SetActive (show);
			}
		}

		public void SetBattleMessage(bool show, int messageID = 0)
		{
			if (null == battleMessage) {
				return;
			}
				
			// The battle message shows immediately and its timer restarts. A messageID of zero or
			// less keeps the current text.
			_bShowBattleMessage = show;
			battleMessage.SetActive (show);
			if(0 < messageID){
				battleMessage.text = Singleton<TableManager>.instance.language.
					GetLanguage (messageID);
			}
			_fCurBattleMessageBlinkTime = 0f;
		}
	}
}
