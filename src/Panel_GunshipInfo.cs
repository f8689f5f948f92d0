/*
 * A gunship detail panel showing a level icon, an experience bar, name, tier, description and
 * class icon, three animated stat gauges, a special-skill slot, weapon slots and an optional
 * buy-all-package button. Setters take raw game values and convert them for display. They either
 * scale a value to a 0..1 fill against a fixed maximum or look up sprites and language strings
 * through UIManager and TableManager. Pressing and releasing a skill or weapon slot shows and
 * hides a tooltip through ContentsManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TELRATO.UI;

namespace TELRATO
{
    public class Panel_GunshipInfo : Panel
    {
        [Serializable]
        public class Inspactor
        {
            public Image _level;
            public ImageFillAmount _exp;
            public Image _class;
            public Text _name;
            public Text _desc;
            public Text _tier;

            [Header("[InfoRoot]")]
            public GameObject _infoRoot;

            [Header("[Info]")]
            public ImageFillAmount _hpGauge;
            public ImageFillAmount _armorGauge;
            public ImageFillAmount _speedGauge;

            [Header("[Special Skill]")]
            public Item_SpecialSkillSlot _specialSkillSlot;

            [Header("[Weapon Slot]")]
            public Item_WeaponSlot[] _weaponSlot;

            [Header("[DetaileInfo]")]
            public GameObject _detaileInfoObj;

            [Header("[Buy Package]")]
            public Button _buyAllPackage;

            [Header("[Group]")]
            public GameObject GaugeGroup;
            public GameObject IconGroup;
        }
        [SerializeField]
        Inspactor _inspactor = new Inspactor();
        
        public Action _onBuyAllPackage;

        /// <summary>
        /// Starts true and is only read, through IsVisibleInfo.
        /// </summary>
        bool _visibleInfo = true;
        /// <summary>
        /// Durations in seconds for the experience and stat gauge fill animations.
        /// </summary>
        readonly float _expAniTime = 0.3f;
        readonly float _gaugeAniTime = 0.3f;

        public override void Awake()
        {
            base.Awake();

            // Slots report press and release as a bool, which the handlers below turn into tooltip
            // show and hide.
            _inspactor._specialSkillSlot._onPress += OnSpecialSkillSlotBtn;

            // The package button is optional. When present, the click sound is added before the
            // purchase callback, so the sound plays first.
            if (_inspactor._buyAllPackage != null)
            {
                _inspactor._buyAllPackage.onClick.AddListener(this.OnClickSound);
                _inspactor._buyAllPackage.onClick.AddListener(OnBuyAllPackage);
            }

            for (int i = 0; i < _inspactor._weaponSlot.Length; i++)
            {
                _inspactor._weaponSlot[i]._onPress += OnWeaponSlot;
            }
        }

        /// <summary>
        /// level is used directly as the index into _spriteLevel, so sprite 0 stands for level 0.
        /// </summary>
        public void SetLevelIcon(int level)
            {
            _inspactor._level.sprite = UIManager.instance._uiResources._spriteLevel[level];
              }

        /// <summary>
        /// per is the filled fraction exp/max: exp 30 of max 120 gives 0.25, and a max of 0 gives 0
        /// instead of a division by zero. The bar animates from empty to per over _expAniTime, and
        /// per is also passed to FillAmount.
        /// </summary>
        public void SetExpGauge(int exp, int max)
        {
            float per = 0.0f;

            if (max != 0)
            {
                per = (float)exp / max;
            }

            _inspactor._exp.Animation(0.0f, per, _expAniTime);
            _inspactor._exp.FillAmount(per);
        }

        public void SetDesc(int modelNum, int unitName, int unitTierRank, int unitInfo, int unitClass)
        {       
            _inspactor._name.text = TableManager.instance.language.GetLanguage(modelNum);
            // Tier is zero-padded to two digits: 3 shows "03" and 12 shows "12".
            _inspactor._tier.text = string.Format("{0:00}", unitTierRank);
            // The description text is looked up from unitName, while the name text comes from
            // modelNum.
            _inspactor._desc.text = TableManager.instance.language.GetLanguage(unitName);
            // unitClass is 1-based: class 1 uses sprite 0 of _spriteClass.
            _inspactor._class.sprite = UIManager.instance._uiResources._spriteClass[unitClass - 1];
        }

        /// <summary>
        /// Each stat is divided by a fixed maximum to get its fill. For example, hp 7500 gives 0.5
        /// of 15000, armorPower 5 gives 0.25 of 20, and speedPoint 150 gives 0.5 of 300. Dividing
        /// the int values by a float literal keeps the fraction.
        /// </summary>
        public void SetGauge(int hp, int armorPower, float speedPoint)
        {
            _inspactor._hpGauge.Animation(hp / 15000f, _gaugeAniTime);
            _inspactor._armorGauge.Animation(armorPower / 20f, _gaugeAniTime);
            _inspactor._speedGauge.Animation(speedPoint / 300f, _gaugeAniTime);

            _inspactor._hpGauge.FillAmount(hp / 15000f);
            _inspactor._armorGauge.FillAmount(armorPower / 20f);
            _inspactor._speedGauge.FillAmount(speedPoint / 300f);
        }

        public void SetSpecialSkill(int index, string iconName)
        {
            _inspactor._specialSkillSlot.Set(Item_SpecialSkillSlot.EState.eEquip, index, iconName);
        }

        /// <summary>
        /// corsur picks the slot and must be below the slot count. index is the weapon the slot
        /// reports when pressed, which the tooltip then receives.
        /// </summary>
        public void SetWeapon(int corsur, int index)
        {
            _inspactor._weaponSlot[corsur].Set(Item_WeaponSlot.EState.eEquip, index);
        }

        /// <summary>
        /// The first count slots become empty but usable, and the rest are marked as none. For
        /// example, count 2 with four slots leaves slots 0 and 1 empty and 2 and 3 none. Because it
        /// resets every slot, SetWeapon calls must come after it.
        /// </summary>
        public void SetWeaponCount(int count)
        {
            for (int i = 0; i < _inspactor._weaponSlot.Length; ++i)
            {
                if (i < count)
                {
                    _inspactor._weaponSlot[i].Set(Item_WeaponSlot.EState.eEmpty, 0);
                }
                else
                {
                    _inspactor._weaponSlot[i].Set(Item_WeaponSlot.EState.eNone, 0);
                }
            }
        }

        public void ShowPurchase(bool bShow)
        {
            _inspactor._buyAllPackage.gameObject.SetActive(bShow);
        }

        public bool IsVisibleInfo()
        {
            return _visibleInfo;
        }


        public void AnimationExp()
        {
            _inspactor._exp.Animation();
        }

        public void AnimationGauge()
        {
            _inspactor._hpGauge.Animation();
            _inspactor._armorGauge.Animation();
            _inspactor._speedGauge.Animation();
        }

        /// <summary>
        /// A press shows the special-skill tooltip anchored at the slot's transform, and a release
        /// hides it.
        /// </summary>
        void OnSpecialSkillSlotBtn(bool press, int index, Transform trans)
        {
            if (press)
            {
                TSingleton<ContentsManager>.instance._tooltipUI.ShowSpecialSkill(trans, index);
            }
            else
            {
                TSingleton<ContentsManager>.instance._tooltipUI.Hide();
            }
        }

        /// <summary>
        /// Only an equipped slot opens a tooltip on press, but every release hides the tooltip,
        /// including a release on an empty slot.
        /// </summary>
        void OnWeaponSlot(bool press, Item_WeaponSlot.EState state, int weaponIndex, Transform trans)
        {
            if (press)
            {
                if (state == Item_WeaponSlot.EState.eEquip)
                {
                    TSingleton<ContentsManager>.instance._tooltipUI.ShowWeapon(weaponIndex, trans);
                }
            }
            else
            {
                TSingleton<ContentsManager>.instance._tooltipUI.Hide();
            }
        }

        /// <summary>
        /// SetActive is called only when the active state would actually change.
        /// </summary>
        public void ShowDetaileInfo(bool isShow)
        {
            if (_inspactor._detaileInfoObj.activeSelf != isShow)
            {
                _inspactor._detaileInfoObj.SetActive(isShow);
            }
        }

        void OnBuyAllPackage()
        {
            if (_onBuyAllPackage!=null)
            {
                _onBuyAllPackage();
            }
        }

        /// <summary>
        /// Toggles the whole _infoRoot block. The two group toggles below hide just the gauges or
        /// just the icons.
        /// </summary>
        public void ShowGunshipInfo(bool bShow)
        {
            _inspactor._infoRoot.SetActive(bShow);
        }

        public void ShowGaugeGroup(bool bShow)
        {
            _inspactor.GaugeGroup.SetActive(bShow);
        }
        public void ShowIconGroup(bool bShow)
        {
            _inspactor.IconGroup.SetActive(bShow);
        }
    }
}
