/*
 * Animates three stat bars (HP, armor, speed) and their upgrade bars for one gunship.
 * SetGunshipIndex loads the unit row, computes the speed figure, writes the numeric labels and
 * decides from the user's unit record whether upgrade bonuses apply. It then arms the animation,
 * which Update plays out. Update grows each fill over one second of frame time, scaling each stat
 * by its own fixed divisor.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace TELRATO
{
    public class GunshipGaugeUI : MonoBehaviour
    {
        public Text _hpName;
        public Text _ArmorName;
        public Text _SpeedName;
        public Text _hpPoint;
        public Text _hpAddPoint;
        public Text _ArmorPoint;
        public Text _ArmorAddPoint;
        public Text _SpeedPoint;
        public Text _SpeedAddPoint;
        public Image _hpBar;
        public Image _hpAddBar;
        public Image _ArmorBar;
        public Image _ArmorAddBar;
        public Image _SpeedBar;
        public Image _SpeedAddBar;

        private PlayerUnitData _playerUnitData;
        private PlayerUnitUpgradeData _playerUnitUpgradeData;

        //gauge Action
        private bool _gaugeMostion = false;
        private float HpAmount;
        private float ArmorAmount;
        private float SpeedAmount;
        private float _speedValue;
        private float TotalHpAmount;
        private float TotalArmorAmount;
        /// <summary>
        /// Elapsed animation time, clamped at 1. It works as a 0 to 1 progress factor.
        /// </summary>
        private float _totalTime;

        void Start()
        {
            // The stat captions come from fixed language-table indices and are set once at
            // startup.
            _hpName.text = Singleton<TableManager>.instance.language.GetLanguage(74001);
            _ArmorName.text = Singleton<TableManager>.instance.language.GetLanguage(74002);
            _SpeedName.text = Singleton<TableManager>.instance.language.GetLanguage(74003);
        }

        void Update()
        {
            if (_gaugeMostion == true)
            {
                _totalTime += Time.deltaTime;

                // The final frame clamps time to exactly 1 and stops the animation, so the bars
                // end at their full values.
                if (_totalTime > 1f)
                {
                    _totalTime = 1f;
                    _gaugeMostion = false;
                }

                // The fill is stat times progress over a fixed maximum. For example, HP 50000 at
                // half a second gives 50000 * 0.5 / 100000 = 0.25, and at one second gives 0.5.
                // Armor uses 500 and speed uses 3000.
                HpAmount = ((float)_playerUnitData.HP * _totalTime) / 100000f;
                ArmorAmount = ((float)_playerUnitData.ArmorPower * _totalTime) / 500f;
                SpeedAmount = (_speedValue * _totalTime) / 3000f;

                _hpBar.fillAmount = HpAmount;
                _ArmorBar.fillAmount = ArmorAmount;
                _SpeedBar.fillAmount = SpeedAmount;

                // Only set when SetGunshipIndex found an upgrade row. The add bars then animate
                // toward TotalHP and TotalArmorPower on the same scale. Speed has no upgrade part.
                if (_playerUnitUpgradeData != null)
                {
                    TotalHpAmount = ((float)_playerUnitData.TotalHP * (float)_totalTime) / 100000f;
                    TotalArmorAmount = ((float)_playerUnitData.TotalArmorPower * (float)_totalTime) / 500f;

                    _hpAddBar.fillAmount = TotalHpAmount;
                    _ArmorAddBar.fillAmount = TotalArmorAmount;

                    _SpeedAddBar.fillAmount = 0f;
                }
                else
                {
                    TotalHpAmount = 0f;
                    TotalArmorAmount = 0f;

                    _hpAddBar.fillAmount = 0f;
                    _ArmorAddBar.fillAmount = 0f;
                    _SpeedAddBar.fillAmount = 0f;
                }
            }
        }

        /// <summary>
        /// Restarts the animation from zero for the given unit index. If the unit is not in the
        /// table, the bars and labels keep their previous state.
        /// </summary>
        public void SetGunshipIndex(int index)
        {
            _playerUnitData = Singleton<TableManager>.instance.playerUnitTable.GetData(index);
            if (_playerUnitData == null)
            {
                return;
            }

            _gaugeMostion = true;
            _totalTime = 0f;

            _hpBar.fillAmount = 0f;
            _ArmorBar.fillAmount = 0f;
            _SpeedBar.fillAmount = 0f;


            VehicleMoveElem VehicleInfo = Singleton<TableManager>.instance.vehclemanager.FindIndex( _playerUnitData.VehicleMoveIndex );
            // The speed figure is forward max speed plus yaw max angular speed. For example, 200
            // and 40 give 240, shown as a label and used for the speed bar.
            _speedValue = VehicleInfo.ForwardMaxSpeed + VehicleInfo.YawMaxAngularSpeed;


            _hpPoint.text = _playerUnitData.HP.ToString();
            _ArmorPoint.text = _playerUnitData.ArmorPower.ToString();
            _SpeedPoint.text = _speedValue.ToString();

            bool bNoUpgrade = true;

            //유저의 유닛인가?
            if (Singleton<UserData>.instance.Unit != null)
            {
                // The bonus applies only if the user owns this unit and its UpgradeIndex matches
                // an upgrade row. The shown bonus is TotalHP minus HP, and TotalArmorPower minus
                // ArmorPower.
                UnitElem curUnitElem = Singleton<UserData>.instance.Unit.Find(index);

                //있으면 추가점수를 띄운다
                if (curUnitElem != null)
                {
                    PlayerUnitUpgradeData upgradeData = Singleton<TableManager>.instance.unitUpgradeTable.Find(curUnitElem.UpgradeIndex);

                    if (upgradeData != null)
                    {
                        bNoUpgrade = false;
                        _playerUnitUpgradeData = upgradeData;
                        _hpAddPoint.text = "+" + (_playerUnitData.TotalHP - _playerUnitData.HP).ToString();
                        _ArmorAddPoint.text = "+" + (_playerUnitData.TotalArmorPower - _playerUnitData.ArmorPower).ToString();
                        _SpeedAddPoint.text = "+0";
                    }
                }
            }

            // Clears any upgrade row left from an earlier unit, so Update stops filling the add
            // bars.
            if (bNoUpgrade == true)
            {
                _playerUnitUpgradeData = null;
                _hpAddPoint.text = "+0";
                _ArmorAddPoint.text = "+0";
                _SpeedAddPoint.text = "+0";
            }

        }
    }
}
