/*
 * Level-up and upgrade result effect. SetData fills in the stat gains and icon, plays a sound and
 * starts the animation. For upgrades, UpdateProcess counts down two seconds and then plays a
 * second sound. SetHideAction sets what the animation event calls when the effect ends.
 */
namespace TELRATO
{
    using UnityEngine;
    using UnityEngine.UI;

    public class Panel_HangarLevelUpEffect : UI.Panel
    {
        // -----------------------------------------
        // Inspectro	: UI 인스펙터
        // -----------------------------------------
        [System.Serializable]
        public class Inspactor
        {
            public AnimationEventer _ani;
            public Text _title;
            public Text _hp;
            public Text _armor;
            public Text _ammo;
            public Image _levelUpIcon;
            public Image _upgradeIcon;
        }
        [SerializeField]
        private Inspactor _inspactor = new Inspactor();


		// 소리 재생시간
		private float _soundTime;


		public override void Awake()
        {
            base.Awake();
        }

        // 연출
        public void PlayAni()
        {
            _inspactor._ani.OnPlay();
        }

        // 연출 종료 시 패널 종료 되도록 설정 해줌
        public void SetHideAction(System.Action action)
        {
            // Assignment replaces any earlier action, so only the last action given runs.
            _inspactor._ani._onAnimationEventAction = action;
        }
        
        /// <summary>
        /// 레벨업 연출 설정
        /// </summary>
        /// <param name="title"></param>
        /// <param name="hp"></param>
        /// <param name="armor"></param>
        /// <param name="ammo"></param>
        /// <param name="level"></param>        
        /// <param name="isUpgrade">강화 플래그</param>
        public void SetData(string title, int hp, int armor, int ammo, Sprite level, bool isUpgrade)
        {
            _inspactor._levelUpIcon.enabled = true;
            _inspactor._levelUpIcon.sprite = level;
            _inspactor._title.text = title;
            // Gains are shown with a plus sign, so hp 15 reads "+15".
            _inspactor._hp.text = "+" + hp.ToString();
            _inspactor._armor.text = "+" + armor.ToString();
            _inspactor._ammo.text = "+" + ammo.ToString();

            if (isUpgrade)
            {                
                // The upgrade path arms a 2-second timer for its follow-up sound and passes 0 to
                // OnStart. The level-up path passes 2 and arms no timer.
                PlaySound("sound_FE_Hangar_PlayerUnit_Upgrade_01");

				_soundTime = 2f;
				_inspactor._ani.OnStart(0f);
			}
            else
			{
                PlaySound("sound_FE_Hangar_PlayerUnit_LevelUp");

				_inspactor._ani.OnStart(2f);
            }
        }


		// 소리 업데이트
		public override void UpdateProcess()
		{
			// Subtracts the frame time on each update and plays the second sound once, on the
			// frame the timer reaches zero. After that the timer is at or below zero, so this
			// check skips.
			if (_soundTime > 0f)
			{
				_soundTime -= Time.deltaTime;
				if (_soundTime <= 0f)
				{
                    PlaySound("sound_FE_Hangar_PlayerUnit_Upgrade_02");
                }
			}
		}

        protected void PlaySound(string path)
        {
            Singleton<SoundManager>.instance.Play(path, EAudioGroup.UI);
        }
	}
}
