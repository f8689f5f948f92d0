/*
 * Drives a 3D gunship preview: it builds a tier-sorted list of owned units from the inventory,
 * loads the chosen unit's model through GunshipModelManager, and orbits the main camera around
 * _cameraLookPos as the player drags sideways. FirstSelectGunship fills and sorts _listUnitData,
 * and it must run before LoadGunship or OnEnable can find anything. LoadGunship records the choice
 * in UserData.curSelectGunship, which UpdateGunshipUI then sends to the gauge, description and
 * info panels. LoadBuyGunship shows a model straight from the unit table without changing the
 * selection. Rotor controllers found on the loaded model are kept in two lists and stepped from
 * Update each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;

namespace TELRATO
{
    public class NewSelectGunshipUI : MonoBehaviour
    {
        
        public GameObject _selectLeftButton;
        public GameObject _selectRightButton;

        public GunshipGaugeUI _gunshipGauge;
        public GunshipDescUI _gunshipDesc;

        public RectTransform loadingBG;
        public Text loadingLabel;
        public Text _curGunshipIndex;
        public Text _maxGunshipIndex;
        

        public Transform _gunshipBasePosition;
        /// <summary>
        /// A position in _listUnitData, not a unit index; only Start (to 0) and FirstSelectGunship
        /// set it, and GetCurrentGunshipUnitData reads it.
        /// </summary>
        public int _selectedListIndex = 0;
        public int _buyGunshipIndex = 0;
        public EHaveState _haveState = EHaveState.CannotBuy;

        public Transform _cameraLookPos;

        public GunshipModelManager _gunshipModelManager;

        /// <summary>
        /// Owned units in tier order; each entry is an inventory item's ItemInfo cast to UnitElem.
        /// </summary>
        List<UnitElem> _listUnitData = new List<UnitElem>();

        private GameObject _gunshipObj;

        /// <summary>
        /// Rotor controllers for the current model, rebuilt by SetRoter on each load; main and tail
        /// rotors are kept apart because they spin about different axes.
        /// </summary>
        private List<RotorController> _listMainRotor = new List<RotorController>();
        private List<RotorController> _ListTailRotor = new List<RotorController>();

        /// <summary>
        /// _offset is the camera position relative to _cameraLookPos and is turned by drag input;
        /// _startOffset holds the value set at load so ResetOffset can return to it.
        /// </summary>
        private Vector3 _offset;
        private Vector3 _startOffset;

        /// <summary>
        /// _moveXPos raises the starting camera on y and _moveZPos pulls it back on z; see the
        /// offset set in LoadGunship.
        /// </summary>
        public float _moveXPos = 0.0f;
        public float _moveZPos = 0.0f;

        public Camera _mainCamera;

        public GameObject[] _notUI; 

        /// <summary>
        /// When false, drag input is still read but no longer turns the camera.
        /// </summary>
        protected bool _bTraceInput = true;
        public float _cameraRotSpeed = 40.0f;
        /// <summary>
        /// _moveOffset is the sideways drag in pixels since the previous frame, _startMouseX is the
        /// pointer x from that frame, and _mouseTouch marks a mouse press already seen.
        /// </summary>
        private float _moveOffset = 0.0f;
        private float _startMouseX;
        private bool _mouseTouch = false;

        /// instance
        private static NewSelectGunshipUI _Instance;
        /// <summary>
        /// Returns the cached instance and searches the scene only while the cache is empty;
        /// OnDestroy clears the cache so a destroyed object is not handed out.
        /// </summary>
        public static NewSelectGunshipUI instance
        {
            get
            {
                if (null == _Instance)
                {
                    _Instance = GameObject.FindObjectOfType<NewSelectGunshipUI>();
                }

                return _Instance;
            }
        }

        private void Start()
        {

            // A Show followed by Hide runs the info panel's show path once and leaves it hidden; a
            // panel that is already visible is left alone.
            if (!TSingleton<ContentsManager>.instance._gunshipInfoUI.IsVisible())
            {
                TSingleton<ContentsManager>.instance._gunshipInfoUI.Show();
                TSingleton<ContentsManager>.instance._gunshipInfoUI.Hide();
            }

            _selectedListIndex = 0;


            loadingLabel.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.StageLoading_State01);
            // The loading label and background start hidden; Update spins the background only
            // while it is active.
            loadingLabel.gameObject.SetActive(false);
            loadingBG.gameObject.SetActive(false);
        }


        /// <summary>
        /// Changing the trace flag snaps the camera back to its load position; setting the same
        /// value again leaves the offset as it is.
        /// </summary>
        public void OnTrace(bool bTraceInput)
        {
            if (_bTraceInput != bTraceInput)
            {
                ResetOffset();
                _bTraceInput = bTraceInput;
            }
        }
		
	
        
        public void ResetOffset()
        {
            _offset = _startOffset;
        }


        /// <summary>
        /// On each enable, reloads the model for UserData.curSelectGunship if that unit is in the
        /// list; with an empty list, as before FirstSelectGunship has run, nothing is loaded.
        /// </summary>
        void OnEnable()
        {

            int weaponCount = _listUnitData.Count;

            for (int i = 0; i < weaponCount; i++)
            {

                if (_listUnitData[i].ItemIndex == Singleton<UserData>.instance.curSelectGunship)
                {

                    LoadGunship(i);
                    return;
                }
            }
        }

        void Update()
        {
            if (loadingBG.gameObject.activeSelf)
            {
                Vector3 angle = loadingBG.eulerAngles;
                // Spins the loading background 100 degrees per second around z, whatever the frame
                // rate.
                angle.z += Time.deltaTime * 100.0f;
                loadingBG.eulerAngles = angle;
            }

            // The rotor controllers are created with new, so they advance only through these
            // per-frame calls.
            for (int i = 0; i < _listMainRotor.Count; i++)
            {
                _listMainRotor[i].Update();
            }

            for (int i = 0;i < _ListTailRotor.Count;i ++)
            {
                _ListTailRotor[i].Update();
            }
        }

        /// <summary>
        /// Runs after Update, so the camera is placed after the frame's other movement; nothing
        /// happens until a model is loaded.
        /// </summary>
        void LateUpdate()
        {
            if (_gunshipObj != null)
            {
                Touch[] myTouches = UnityEngine.Input.touches;
                // Touch wins over the mouse, and only the first touch is read. A new touch records
                // the start x, moving gives the x change since the last frame, and resting or
                // lifting the finger stops the turn.
                if (myTouches.Length > 0)
                {
                    if (myTouches[0].phase == TouchPhase.Began)
                        _startMouseX = (float)myTouches[0].position.x;
                    else if (myTouches[0].phase == TouchPhase.Ended || myTouches[0].phase == TouchPhase.Stationary)
                        _moveOffset = 0.0f;
                    else if (myTouches[0].phase == TouchPhase.Moved)
                    {
                        _moveOffset = (float)myTouches[0].position.x - _startMouseX;
                        _startMouseX = (float)myTouches[0].position.x;
                    }
                }
                else if (UnityEngine.Input.GetMouseButton(0))
                {
                    // The first frame of a mouse press only records x, so the camera does not jump
                    // by the distance since an earlier press.
                    if (_mouseTouch == true)
                    {

                        _moveOffset = UnityEngine.Input.mousePosition.x - _startMouseX;

                        _startMouseX = UnityEngine.Input.mousePosition.x;
                    }
                    else
                    {

                        _startMouseX = UnityEngine.Input.mousePosition.x;
                        _mouseTouch = true;
                    }

                }
                else
                {
                    // With no touch and no button held, the drag stops and the next press starts
                    // fresh.
                    _moveOffset = 0.0f;
                    _mouseTouch = false;
                }

                if (_bTraceInput == true)
                {
                     // Turns the offset around world up by speed × pixels × deltaTime degrees. A
                     // 10 pixel drag in one frame at 60 fps with speed 40 gives 40 × 10 × 0.0167,
                     // about 6.7 degrees.
                     _offset = Quaternion.AngleAxis(_cameraRotSpeed * _moveOffset * Time.deltaTime, Vector3.up) * _offset;
                }
                
                 // The camera is placed every frame even when tracing is off, so it stays aimed at
                 // the look point from the current offset.
                 _mainCamera.transform.position = _cameraLookPos.position + _offset;

                 _mainCamera.transform.LookAt(_cameraLookPos.position);

               
            }
        }

        /// <summary>
        /// Appends every inventory unit to _listUnitData, sorts by tier, then picks the list
        /// position whose unit matches index. A positive UserData.curSelectGunship that is found in
        /// the list overrides that choice. If neither matches, the previous _selectedListIndex is
        /// kept.
        /// </summary>
        public void FirstSelectGunship(int index)
        {

            var listItem = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Unit);
            {
                int i = 0;
                foreach (var item in listItem)
                {
                   _listUnitData.Add((UnitElem)item.ItemInfo);//생성된 객체포인터

                   i++;
                }
            }

            // Sorting runs before the search, so _selectedListIndex refers to the sorted order.
            SortListUnitData();
	      

            for (int i = 0; i < _listUnitData.Count; i++)
            {
                if (_listUnitData[i].ItemIndex == index)
                {
                    _selectedListIndex = i;
                    break;
                }
            }

            //마지막으로 선택했던 기체 불러오기
            if(Singleton<UserData>.instance.curSelectGunship > 0)
            {
                var count = _listUnitData.Count;
                for(var i = 0; i < count ; ++i)
                {
                    if(_listUnitData[i].ItemIndex == Singleton<UserData>.instance.curSelectGunship)
                    {
                        _selectedListIndex = i;
                        break;
                    }
                }
            }

            LoadGunship(_selectedListIndex);
        }

        /// <summary>
        /// index is a position in _listUnitData. Returns with nothing changed when the
        /// GunshipModelManager singleton is missing. Otherwise it clears the old model, stores the
        /// unit as the current selection, loads its model, attaches weapons, material and rotors,
        /// resets the camera offset and refreshes the panels.
        /// </summary>
        public void LoadGunship(int index)
        {
            if (GunshipModelManager._instance == null)
            {
                return;
            }
            _gunshipModelManager.ClearGunship();

            Singleton<UserData>.instance.curSelectGunship = _listUnitData[index].ItemIndex;//선택된 기체 인덱스를 바꿈
            PlayerUnitData playerData = Singleton<TableManager>.instance.playerUnitTable.GetData(_listUnitData[index].ItemIndex);//선택된 기체 데이타 읽기

            _gunshipObj = _gunshipModelManager.LoadGunship(playerData.MobileResourcePath);//기체 모델링


            UnitElem unit = Singleton<InventoryManager>.instance.FindItemOfIndexAtFirst<UnitElem>(EItemType.Unit, GameManager.Player.playerUnitData.PlayerUnitIndex);

            List<WeaponElem> weaponList = Singleton<InventoryManager>.instance.GetEquipWeaponList(unit.ItemSN);

            for (int i = 0; i < weaponList.Count; i++)
            {
                WeaponElem weapon = weaponList[i];
                _gunshipModelManager.AttachWeapon(weapon);
            }

            _gunshipModelManager.SetMaterial(_listUnitData[index].ItemIndex, "body_01");


            _gunshipObj.transform.Rotate(new Vector3(_gunshipObj.transform.rotation.x, 180, _gunshipObj.transform.rotation.z));//회전시킴

            // Rotors are searched after the model is loaded and turned, and they replace the
            // previous model's rotors. The offset set next places the camera 9 units toward -x:
            // with the look point at the origin, _moveXPos 2 and _moveZPos 5 it is (-9, 2, -5),
            // and _startOffset keeps the same value.
            SetRoter(_gunshipObj);
	        //위치변경 
            _startOffset = _offset = new Vector3(_cameraLookPos.position.x - 9.0f, _cameraLookPos.position.y + _moveXPos, _cameraLookPos.position.z - _moveZPos);




            UpdateGunshipUI();
            // The counter is 1-based, so the third of five units shows 3 and 5.
            _curGunshipIndex.text = (_selectedListIndex + 1).ToString();
            _maxGunshipIndex.text = (_listUnitData.Count).ToString();

        }
		


        /// <summary>
        /// Sends the current UserData.curSelectGunship to the gauge and the description, which may
        /// be absent, and to the ContentsManager info panel, which must exist.
        /// </summary>
        public void UpdateGunshipUI()
        {
            if (_gunshipGauge != null)
            {
                _gunshipGauge.SetGunshipIndex(Singleton<UserData>.instance.curSelectGunship);
            }
            if (_gunshipDesc != null)
            {
                _gunshipDesc.SetDescGunshipIndex(Singleton<UserData>.instance.curSelectGunship);
            }

            TSingleton<ContentsManager>.instance._gunshipInfoUI.SetInfoByIndex(Singleton<UserData>.instance.curSelectGunship);
            TSingleton<ContentsManager>.instance._gunshipInfoUI.SetGunshipIndex(Singleton<UserData>.instance.curSelectGunship);


        }

        /// <summary>
        /// index is a unit table index, not a list position. Shows that model with rotors and a
        /// reset camera, but leaves the selection, weapons, material and panels unchanged.
        /// </summary>
        public void LoadBuyGunship(int index)
        {
            if (GunshipModelManager._instance == null)
            {
                return;
            }
            _gunshipModelManager.ClearGunship();

            PlayerUnitData playerData = Singleton<TableManager>.instance.playerUnitTable.GetData(index);

            _gunshipObj = _gunshipModelManager.LoadGunship(playerData.MobileResourcePath);

            _gunshipObj.transform.Rotate(new Vector3(_gunshipObj.transform.rotation.x, 180, _gunshipObj.transform.rotation.z));


            SetRoter(_gunshipObj);

            _startOffset = _offset = new Vector3(_cameraLookPos.position.x - 9.0f, _cameraLookPos.position.y + _moveXPos, _cameraLookPos.position.z - _moveZPos);
        }

        void OnDestroy()
        {
            _Instance = null;
        }

        public void OnChangeGunship(int move)
        {
        }

        public void OnRenderingOnly(bool isRend)
        {
        }

        /// <summary>
        /// Records the unit offered for purchase and its ownership state, then previews its model.
        /// </summary>
        public void SetBuyGunship(int index, EHaveState haveState)
        {
            _buyGunshipIndex = index;
            _haveState = haveState;

            LoadBuyGunship(index);
        }

        public int GetCurrentGunshipIndex()
        {
                return -1;
        }

        /// <summary>
        /// Reads the entry at _selectedListIndex; a LoadGunship call from OnEnable leaves that
        /// position unchanged.
        /// </summary>
        public UnitElem GetCurrentGunshipUnitData()
        {
            if(_listUnitData[_selectedListIndex] != null)
            {
                return _listUnitData[_selectedListIndex];
            }
            return null;
        }

        void SetGunshipTransform(GameObject obj)
        {
            string objName = "soc_UI_Position_01";
            Transform targetTransform = Utility.SearchHierarchyForTransform(obj.transform, objName);
            if (targetTransform == null)
            {
                return;
            }

            Vector3 deltaVec = _gunshipBasePosition.transform.position - targetTransform.position;

            obj.transform.Translate(deltaVec);
        }

        /// <summary>
        /// Clears both rotor lists, then checks nodes numbered 01 to 04 for main and tail rotors.
        /// Main rotors alternate direction: odd numbers use +50 and +80, even numbers -50 and -80,
        /// so rotor 02 gets -50 and -80. A tail rotor takes the values of the last main rotor
        /// found, or +50 and +80 if none was found yet, and spins about x instead of y.
        /// </summary>
        void SetRoter(GameObject obj)
        {
            _listMainRotor.Clear();

            _ListTailRotor.Clear();

            float destX = 50;
            float desZ = 80;
            float fXrotation = 50;
            float fZrotation = 80;
            var temp = 5;
            for (int i = 1; i < temp; i++)
            {
                string mainRotorName = "dum_MainRotor_0" + i.ToString();
                Transform targetTransformMainRotor = Utility.SearchHierarchyForTransform(obj.transform, mainRotorName);
                if (targetTransformMainRotor != null)
                {
                    float dir = (i % 2) == 0 ? -1 : 1;
                    destX = dir * 50;
                    desZ = dir * 80;
                    fXrotation = dir * 50;
                    fZrotation = dir * 80;
                    RotorController mainRotor = new RotorController();
                    mainRotor.Init(targetTransformMainRotor, destX, desZ, fXrotation, fZrotation, Vector3.up, true);

                    _listMainRotor.Add(mainRotor);
                }
                string tailRotorName = "dum_TailRotor_0" + i.ToString();
                Transform targetTransformTailRotor = Utility.SearchHierarchyForTransform(obj.transform, tailRotorName);
                if (targetTransformTailRotor != null)
                {
                    RotorController tailRotor = new RotorController();
                    tailRotor.Init(targetTransformTailRotor, destX, desZ, fXrotation, fZrotation, Vector3.right, true);

                    _ListTailRotor.Add(tailRotor);
                }
            }
        }

        /// <summary>
        /// Marks the shared instance as owning a unit, then appends the first inventory unit whose
        /// ItemIndex equals gunshipIndex and sorts again. The ownership state is set even when no
        /// such unit is found.
        /// </summary>
        public void AddNewGunship(int gunshipIndex)
        {
            var listItem = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Unit);
            {
                int i = 0;
                instance._haveState = EHaveState.Have;
                foreach (var item in listItem)
                {
                    UnitElem unit = (UnitElem) item.ItemInfo;
                    if (unit.ItemIndex == gunshipIndex)
		            {
                        _listUnitData.Add(unit);//생성된 객체포인터
                        SortListUnitData();
                        return;
                    }

                    i++;
                }
            }
        }

        public void SortListUnitData()
        {
            _listUnitData.Sort(SortUnitTier);//특정조건에 맞추어 정렬
        }

         /// <summary>
         /// Puts the lower UnitTierRank first, and within the same rank the higher UnitClass first.
         /// Rank 1 class 2 sorts before rank 2 class 3, and rank 2 class 3 sorts before rank 2
         /// class 1.
         /// </summary>
         public static int SortUnitTier(UnitElem firstUnit, UnitElem secondUnit)
        {
            PlayerUnitData firstUnitData = Singleton<TableManager>.instance.playerUnitTable.GetData(firstUnit.ItemIndex);
            PlayerUnitData secondUnitData = Singleton<TableManager>.instance.playerUnitTable.GetData(secondUnit.ItemIndex);

            if (firstUnitData.UnitTierRank < secondUnitData.UnitTierRank)
            {
                return -1;
            }
            else if (firstUnitData.UnitTierRank == secondUnitData.UnitTierRank && firstUnitData.UnitClass > secondUnitData.UnitClass)
            {
                return -1;
            }
            return 1;
        }
        bool IsPointerOverUIObject()
        {
            PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
            eventDataCurrentPosition.position = new Vector2(UnityEngine.Input.mousePosition.x, UnityEngine.Input.mousePosition.y);
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventDataCurrentPosition, results);


            //counting raycast results
            if (results.Count > 0)
            {
                if (results[0].gameObject.name != "FrontEnd")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return results.Count > 0;

        }

    }
}
