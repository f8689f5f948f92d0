/*
 * Shows a gunship's name, class icon, tier, upgrade level and description, plus a panel of extra
 * details that can be toggled. SetDescGunshipIndex loads the unit row and fills every field from
 * the language table, the user's unit data and FrontEndUI sprite arrays. OnDetailInfoView flips
 * the detail panel on and off and swaps which of the two buttons is visible. Start makes one
 * toggle call and, when no description is wanted, collapses the description row by moving the rows
 * below it up.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class GunshipDescUI : MonoBehaviour
    {
        
        private PlayerUnitData _playerUnitData;

        public Image _gunshipClass; // 기체급
        public Text _gunshipName;     // 기체명
        public Text _gunshipDesc;     // 기체 설명

        public Text _gunshipTier;           // 계급
        public Image _gunshipLevel;         // 강화 등급

        public Button _detailOn;        // 추가 정보 보기 버튼
        public Button _detailOff;       // 추가 정보 숨기기 버튼
        public GameObject[] _detailTarget; // 옵션 정보 Panel

        public GameObject _descObject;
        /// <summary>
        /// When false, Start hides the description object and moves the tier row and level image up
        /// into its space.
        /// </summary>
        public bool _isDesc = false;

        /// <summary>
        /// Starts false. Start's call to OnDetailInfoView flips it, so the details first appear
        /// expanded.
        /// </summary>
        private bool _detailView = false; // 추가 정보 보기 여부

        // Use this for initialization
        private void Start()
        {
            // First toggle: _detailView goes from false to true. The targets become active and
            // only the hide button stays visible.
            OnDetailInfoView();
            //보너스 정비일때는 기체 설명이 없으니까, 그자리만큼 기체 설명칸 객체를 날리면서 대신 설명의 옆칸을 하나씩 올려 끼어넣는다
            if (_isDesc == false)
            {
                if(_descObject.activeSelf)
                    _descObject.SetActive(false);
                // Vertical gap between the description and the tier row. For example, description
                // y 100 and tier row y 60 give 40. The tier row is placed at 100, and a level
                // image at y 50 moves to 90.
                float heightDiff = _descObject.transform.position.y - _gunshipTier.transform.parent.gameObject.transform.position.y;
                {
                    Vector3 vec3 = _gunshipTier.transform.parent.gameObject.transform.position;
                    _gunshipTier.transform.parent.gameObject.transform.position = new Vector3(vec3.x, _descObject.transform.position.y, vec3.z);
                }
                {
                    Vector3 vec3 = _gunshipLevel.transform.position;
                    // Shifts the level image up by the same height difference as the tier row.
                    _gunshipLevel.transform.position = new Vector3(vec3.x, vec3.y + heightDiff, vec3.z);
                }



            }
        }

        /// <summary>
        /// Fills the fields for the given unit index. If the table has no row for it, all fields
        /// keep their old values.
        /// </summary>
        public void SetDescGunshipIndex(int index)
        {
            // 기체 정보 얻음
            _playerUnitData = Singleton<TableManager>.instance.playerUnitTable.GetData(index);
            
            // 기체 정보가 없다면...
            if ( _playerUnitData == null ) 
            {
                return;
            }

            // The name is the localized model number, then a space, then the localized unit name.
            _gunshipName.text = Singleton<TableManager>.instance.language.GetLanguage(_playerUnitData.ModelNum) + " " + Singleton<TableManager>.instance.language.GetLanguage(_playerUnitData.UnitName);
            
            // 클래스에 따른 이미지 출력
            _gunshipClass.sprite = FrontEndUI.instance._imageClass[(_playerUnitData.UnitClass - 1)];

            // 강화 등급을 가져옴.
            int gunshipLevel = Singleton<UserData>.instance.Unit.GetLevel(_playerUnitData.PlayerUnitIndex);
            // The level image is hidden when the unit is not in the inventory or its level is 0.
            // Otherwise the level is used directly as an index into _imageLevel.
            if (Singleton<InventoryManager>.instance.FindItemOfIndex<UnitElem>(EItemType.Unit, _playerUnitData.PlayerUnitIndex) == null || gunshipLevel == 0)
            {
                // 미구매이면 보이지 않도록 해야함.
                if (_gunshipLevel.gameObject.activeSelf == true)
                {
                    _gunshipLevel.gameObject.SetActive(false);
                }    
            }
            else
            {
                // 캐릭터 구입 후 이미지 하면 UI 한번더 뛰워서 보이도록..
                if (_gunshipLevel.gameObject.activeSelf == false)
                {
                    _gunshipLevel.gameObject.SetActive(true);
                }

                _gunshipLevel.sprite = FrontEndUI.instance._imageLevel[gunshipLevel];
            }

            // The upgrade mark replaces any level sprite chosen above. If the image was hidden, it
            // stays hidden with the mark sprite set.
            if (Singleton<UserData>.instance.Unit.GetUpgrade(_playerUnitData.PlayerUnitIndex))
            {
                _gunshipLevel.sprite = FrontEndUI.instance._imageUpgradeMark;
            }

            // 계급 출력
            _gunshipTier.text = string.Format("{0:00}",_playerUnitData.UnitTierRank);
            // 설명 출력
            _gunshipDesc.text = Singleton<TableManager>.instance.language.GetLanguage(_playerUnitData.UnitInfo);

        }

        /// <summary>
        /// Flips the detail panel. If _detailTarget is null or holds no non-null entry, the show
        /// button is hidden and nothing else changes.
        /// </summary>
        public void OnDetailInfoView()
        {
            if (_detailOff.gameObject.activeSelf)
            {
                _detailOff.gameObject.SetActive(false);
            }

            bool bCheck = true;

            if (_detailTarget == null)
                bCheck = false;

            if (bCheck)
            {
                // Despite its name, this counts the non-null entries. Zero means there is nothing
                // to toggle.
                int nullCount = 0;

                for (int i = 0; i < _detailTarget.Length; ++i)
                {
                    if (_detailTarget[i] != null)
                    {
                        nullCount++;
                    }
                }

                if (nullCount == 0)
                {
                    bCheck = false;
                }
            }

            if ( bCheck == false )
            {
                if (_detailOn.gameObject.activeSelf)
                {
                    _detailOn.gameObject.SetActive(false);
                }

                return;
            }

            // Each call inverts the state. The loop and the button swap below follow the new
            // value.
            _detailView = !_detailView;

            for (int i = 0; i < _detailTarget.Length; ++i)
            {
                _detailTarget[i].SetActive(_detailView);
            }

            if (_detailView)
            {
                if (_detailOn.gameObject.activeSelf)
                {
                    _detailOn.gameObject.SetActive(false);
                }

                if (_detailOff.gameObject.activeSelf == false)
                {
                    _detailOff.gameObject.SetActive(true);
                }
            }
            else
            {
                if (_detailOn.gameObject.activeSelf == false)
                {
                    _detailOn.gameObject.SetActive(true);
                }

                if (_detailOff.gameObject.activeSelf)
                {
                    _detailOff.gameObject.SetActive(false);
                }
            }
        }
    }
}
