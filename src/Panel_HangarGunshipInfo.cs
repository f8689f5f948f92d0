/*
 * Hangar panel that shows a gunship's level icon, experience gauge, class icon, name, tier and
 * description. Sprites come from UIManager's shared resources and texts come from the language
 * table.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_HangarGunshipInfo : UI.Panel
    {
        // -----------------------------------------
        // UIResource	: UI 필요한 자원 연결 정보
        // -----------------------------------------
        public class UIResource
        {
            public Sprite[] _spriteLevel;
            public Sprite[] _spriteClass;
            public Sprite[] _spriteSpecialSkillIcon;
            public Sprite[] _spriteModuleIcon;
            public Sprite[] _spriteWeaponIcon;
        }
        
        // -----------------------------------------
        // Inspactor	: UI 연결 정보
        // -----------------------------------------
        [System.Serializable]
        public class Inspactor
        {
            public Image _level;
            public ImageFillAmount _exp;
            public Image _class;            
            public Text _name;
            public Text _desc;
            public Text _tier;
        }
        [SerializeField]
        private Inspactor _inspactor = new Inspactor();

        // 인포 버튼
        public System.Action _onInfoBtn;

        // 경험치바 애니메이션 시간
        private float _expAniTime = 0.3f;
        

        public override void Awake()
        {
            base.Awake();                  
        }

        // 레벨 이미지 변경
        public void SetLevelIcon(int level)
        {
            // level is used directly as an index into the level sprites, so level 0 picks the
            // first sprite.
            _inspactor._level.sprite = UIManager.instance._uiResources._spriteLevel[level];
        }

        // 경험치 이미지 변경
        public void SetExpGauge(int exp, int max)
        {
            // Float division gives the fill ratio; for example, exp 30 out of max 120 gives 0.25.
            float changeValue = (float)exp / (float)max;
            // Passes 0, the ratio and _expAniTime (0.3 seconds) to the gauge's animation, then
            // sets the fill to the ratio directly.
            _inspactor._exp.Animation(0, changeValue, _expAniTime);
            _inspactor._exp.FillAmount(changeValue);
        }
        
        // 기체 제원 표시
        public void SetDesc(int modelNum, int unitName, int unitTierRank, int unitInfo, int unitClass)
        {
            _inspactor._name.text = Singleton<TableManager>.instance.language.GetLanguage(unitName);            
            // The tier is padded to two digits, so 7 is shown as "07".
            _inspactor._tier.text = string.Format("{0:00}", unitTierRank);
            _inspactor._desc.text = Singleton<TableManager>.instance.language.GetLanguage(unitInfo);
            // Class numbers start at 1, so class 1 uses sprite index 0.
            _inspactor._class.sprite = UIManager.instance._uiResources._spriteClass[unitClass - 1];
        }

        /// <summary>
        /// 경험치바 애니메이션
        /// </summary>
        public void AnimationExp()
        {
            // Replays the gauge animation with no arguments.
            _inspactor._exp.Animation();
        }
    }
}
