/*
 * Queues destroyed units and plays their after-effects once per frame. AddChangeObject records a
 * unit's pose (one per cargo car for trains), its parent and its destroyed-model prefab. On the
 * next LateUpdate, UpdateChangeObject places each prefab at the recorded pose, reparents it, fires
 * a camera effect and vibration when the gunship is in range, and clears the queue. AddBrightness
 * gathers the materials exposing the "_Bright" shader property, and UpdateBrightness fades each
 * one linearly toward a death value over a set time, then drops the entry. Both queues are
 * processed only while the game is unpaused and a gunship exists.
 */
namespace TELRATO
{
    using System.Collections.Generic;
    using UnityEngine;

    // 파괴되면서 바뀌는 정보
    public class DestroyChangeObjectElem
    {
        #region Data Structure
        /// <summary>
        /// Holds one entry per cargo car for trains and a single entry for any other unit;
        /// UpdateChangeObject reads index 0 for placement and for the vibration distance.
        /// </summary>
        public List<ModelInfomation> modelInformation;    // 모델 정보
        public Vector3               Scale = Vector3.one; // 모델 크기
        public Transform             Parent;              // 모델 부모
        public GameObject            DestroyedModelPrefab;// 파괴 된 모델 프리팹
        public bool                  bVibrate;            // 진동 여부
        public bool                  IsDestroyScale;      // 파괴 모델의 스케일 정보 적용여부
        public float                 fDestroyCameraEffectRange;
        public int                   iDestroyCameraEffectIndex;
        public EUnitType             eUnitType = EUnitType.Structure;
        #endregion
        #region Function
        #endregion
    };

    public class MeshInfo
    {
        public Material material;        // 메테리얼
        public float    defaultBright;   // 기본 밝기 값
        public float    currentBright;   // 현재 밝기 값
    }

    // 죽을때 밝기 조절하는 정보
    public class DestroyBrightnessElem
    {
        /// <summary>
        /// Holds only materials that expose the brightness property, with their start and running
        /// values.
        /// </summary>
        public List<MeshInfo> listMeshInfo = new List<MeshInfo>();    // 메테리얼 리스트
        public float          deathBright;                            // 죽을때 밝기
        public float          time;                                   // 밝기 조절 시간
        public float          elapsedTime;                            // 지난 시간
        public Unit           unit;                                   // 해당 유닛
    }

    // 파괴 관리자
    public class DestroyManager : Singleton<DestroyManager>
    {
        #region Member Variable
        /// <summary>
        /// Shader property ID for "_Bright", resolved once in Awake and shared by AddBrightness and
        /// UpdateBrightness, so the per-frame SetFloat calls avoid looking up the name.
        /// </summary>
        protected int property;
        public List<DestroyChangeObjectElem> _listDestroy = new List<DestroyChangeObjectElem>();    // 정보 리스트
        public List<DestroyBrightnessElem> _listBrightness = new List<DestroyBrightnessElem>();    // 밝기 조절 리스트
        #endregion

        #region Operation
        private void Awake()
        {
            property = Shader.PropertyToID("_Bright");
        }
        
        // 초기화
        public void Initialize()
        {
        }

        // 파괴 정보 추가
        public void AddChangeObject(GameObject DestroyedModelPrefab, GameObject go, bool bVibrate, float fDestroyCameraEffectRange, int iDestroyCameraEffectIndex, bool bDestroyScale, EUnitType eUnitType = EUnitType.Structure)
        {
            DestroyChangeObjectElem elem = new DestroyChangeObjectElem();

            elem.modelInformation = new List<ModelInfomation>();
            // For trains the poses of the cargo transforms are stored in GetCargos order, so
            // ChangeTrainDamageModel can reapply them by index to the cargo in the destroyed
            // prefab.
            if( eUnitType == EUnitType.Train )
            {
                // 객차 정보 저장
                List<Transform> cargoInfo = GetCargos( go.transform );
                for( int i = cargoInfo.Count, j = 0; j < i; ++j )
                {
                    elem.modelInformation.Add( new ModelInfomation( cargoInfo[j].localScale, cargoInfo[j].position, cargoInfo[j].rotation ) );
                }
            }
            else
            {
                // 기본 정보 저장
                elem.modelInformation.Add( new ModelInfomation( go.transform.localScale, go.transform.position, go.transform.rotation ) );
            }

            // The scale is stored apart from the pose list and is applied to the spawned prefab
            // only when IsDestroyScale is set.
            elem.Scale = go.transform.localScale;
            // 저장
            elem.Parent      = go.transform.parent;
            elem.bVibrate    = bVibrate;
			elem.IsDestroyScale = bDestroyScale;
			elem.fDestroyCameraEffectRange = fDestroyCameraEffectRange;
			elem.iDestroyCameraEffectIndex = iDestroyCameraEffectIndex;
            elem.DestroyedModelPrefab = DestroyedModelPrefab;
            elem.eUnitType            = eUnitType;
            _listDestroy.Add(elem);
        }

        // 붉어지는 밝기 값 저장
        public void AddBrightness(Unit destroyModel, float time, float deathBright)
        {
            //VR은 브라이트니스 효과주지 않는다.
            if (Framework.instance._platform == Framework.Platform.GearVR || Framework.instance._platform == Framework.Platform.Daydream)
            {
                return;
            }

            DestroyBrightnessElem elem = new DestroyBrightnessElem();

            elem.deathBright = deathBright;
            elem.time        = time;
            elem.unit        = destroyModel;

            Transform meshObject = Utility.SearchHierarchyForTransform(destroyModel.transform, "meshObject");
            // Without a child named "meshObject" the element is discarded before it is added, so
            // the unit does not fade.
            if (meshObject == null)
            {
                return;
            }

            MeshRenderer[] renderers = meshObject.GetComponentsInChildren<MeshRenderer>();

			for (int i = 0; i < renderers.Length; ++i)
			{
				// Renderers named exactly "Shadow" are left out of the fade.
				if (renderers[i].name.CompareTo("Shadow") == 0)
				{
					continue;
				}


				// Renderer.materials returns this renderer's own material instances, so changing
				// the brightness affects only this unit.
				for (int j = 0; j < renderers[i].materials.Length; ++j)
				{
					if (!renderers[i].materials[j].HasProperty(property))
					{
						continue;
					}
					
					MeshInfo meshinfo        = new MeshInfo();
					meshinfo.material        = renderers[i].materials[j];
					// The fade starts from the material's current brightness rather than a fixed
					// value.
					meshinfo.defaultBright   = renderers[i].materials[j].GetFloat(property);
					meshinfo.currentBright   = meshinfo.defaultBright;
					elem.listMeshInfo.Add(meshinfo);
				}
			}
			
            _listBrightness.Add(elem);
        }
        #endregion
        

        #region Unity Function
        public void LateUpdate()
        {
            // While any of these checks fails, queued elements stay in both lists and are handled
            // on a later frame.
            if (TSingleton<GameEnviroment>.instance.isPauseGame)
            {
                return;
            }

            if (!GameManager.IsExist())
            {
                return;
            }

            if (null == GameManager.instance._gunshipObject)
            {
                return;
            }

            UpdateChangeObject();
            UpdateBrightness();
        }
        
        // 파괴되면서 바뀌는 객체
        public void UpdateChangeObject()
        {
            int listLength                  = _listDestroy.Count;           // 리스트 크기
            DestroyChangeObjectElem element = null;

            if (!GameManager.IsExist())
            {
                return;
            }

            if (null == GameManager.instance._gunshipObject)
            {
                return;
            }

            // The gunship position is the reference point for the vibration range test in
            // SetVibration.
            Vector3 pos = GameManager.instance._gunshipObject.transform.position;
            // 리스트 갯수 만큼 반복
            for (int ix = 0; ix < listLength; ++ix)
            {
                element = _listDestroy[ix];

                // 프리팹 로드
                GameObject prefab = Singleton<ResourceManager>.instance.LoadResourceByObject<GameObject>(element.DestroyedModelPrefab, false);
				// The object returned by the resource manager becomes the destroyed model; the
				// next steps scale, position and parent it.
				if (element.IsDestroyScale)
				{
					prefab.transform.localScale = element.Scale;
				}

                // Trains keep the prefab root where it loaded and move only its cargo parts; other
                // units move the prefab root to the stored world position and rotation.
                if( element.eUnitType == EUnitType.Train )
                {
                    ChangeTrainDamageModel( element.modelInformation, prefab );
                }
                else
                {
                    ModelInfomation modelInfo = element.modelInformation[0];
                    if(modelInfo != null)
                    {
                        prefab.transform.position  = modelInfo.Position;
                        prefab.transform.rotation = modelInfo.Rotation;
                    }
                }

                prefab.transform.SetParent(element.Parent); // 부모 설정

                           // 진동 판단
               
                if (element.modelInformation.Count > 0)
                {
                    SetVibration(pos, element.modelInformation[0].Position, element.iDestroyCameraEffectIndex, element.fDestroyCameraEffectRange);
                }
            }

            // The queue is emptied after processing, so each destroyed unit spawns its prefab
            // once.
            _listDestroy.Clear();
        }

        #region DestroyChangeObject
        /// <summary>
        /// Collects every transform under "meshObject" whose name contains "CargoTrain_0", in
        /// GetComponentsInChildren order (meshObject itself first, then depth-first). It returns
        /// null when meshObject is missing. For example, children "CargoTrain_01", "Engine" and
        /// "CargoTrain_02" give a list of two.
        /// </summary>
        private List<Transform> GetCargos( Transform transform )
        {
            Transform meshObject = Utility.SearchHierarchyForTransform( transform, "meshObject" );
            if( null == meshObject )
            {
                return null;
            }

            Transform[] transforms = meshObject.GetComponentsInChildren<Transform>();
            if( transforms.Length == 0 )
            {
                return null;
            }

            List<Transform> transList = new List<Transform>(); // 트랜스폼 저장할 리스트
            if( transforms != null && transforms.Length > 0 )
            {
                // 화물 정보 검색
                for( int ix = transforms.Length, jx = 0; jx < ix; ++jx )
                {
                    string search = "CargoTrain_0";
                    if( transforms[jx].name.IndexOf( search ) != -1 )
                    {
                        transList.Add( transforms[jx] );
                    }
                }
            }

            return transList;

        }
        /// <summary>
        /// Pairs the stored cargo poses with the prefab's cargo transforms by index. Each cargo
        /// transform receives the stored world position, the stored rotation combined with a random
        /// tilt as its local rotation, and the stored scale.
        /// </summary>
        private void ChangeTrainDamageModel( List<ModelInfomation> modelInformation, GameObject dest )
        {
            if( null == modelInformation || dest == null )
            {
                return;
            }


            List<Transform> transList = GetCargos( dest.transform );

            // 변경
            for( int ix = modelInformation.Count, jx = 0; jx < ix; ++jx )
            {
                if( modelInformation[jx] != null && transList[jx] != null )
                {
                    transList[jx].position = modelInformation[jx].Position;

                    // Random offsets of up to ±10 degrees on X and Z and ±30 on Y scatter the
                    // wrecked cars. For example, (4, -22, 7) turns a car 22 degrees about its
                    // vertical axis.
                    float fRotX            = UnityEngine.Random.Range( -10f, 10f );
                    float fRotY            = UnityEngine.Random.Range( -30f, 30f );
                    float fRotZ            = UnityEngine.Random.Range( -10f, 10f );
                    Quaternion changeAngle = Quaternion.Euler( fRotX, fRotY, fRotZ );

                    // The tilt is multiplied on the right, so it is applied about the car's own
                    // axes after the stored rotation.
                    transList[jx].localRotation = modelInformation[jx].Rotation * changeAngle;
                    transList[jx].localScale    = modelInformation[jx].Scale; 
                }
            }
        }

        /// <summary>
        /// Within the range (inclusive), plays the camera effect when a current camera exists and
        /// the index is nonzero, then shakes the current player's movement using the vibration
        /// table row with the same index. For example, with range 50 a wreck 40 units away triggers
        /// both effects, while one 60 units away triggers nothing.
        /// </summary>
        protected void SetVibration(Vector3 userPosition, Vector3 position, int destroyCameraEffectIndex, float destroyCameraEffectRange)
        {
            float distance = Vector3.Distance(position, userPosition);

			if (destroyCameraEffectRange >= distance)
			{
				if (CameraManager._Instance.CurrentCamera != null && destroyCameraEffectIndex != 0)
				{
					CameraManager._Instance.CurrentCamera.PlayEffect(destroyCameraEffectIndex);
				}			

				User player = GameManager.instance.GetCurPlayer();

				// The camera effect index is also used as the key into the aircraft vibration
				// table.
				AirCraftVibrationEffectElem vibrationElem = Singleton<TableManager>.instance.airCraftVibrationEffect.Find(destroyCameraEffectIndex);

				if(player != null && vibrationElem != null)
				{
					GameManager.instance.GetCurPlayer().movement.StartVibration(vibrationElem.Time, vibrationElem.Intensity);
				}
			}
        }
        #endregion

        #region DestroyBrightness
        // 밝기 조절
        public void UpdateBrightness()
        {
            //VR은 브라이트니스 효과주지 않는다.
            if (Framework.instance._platform == Framework.Platform.GearVR || Framework.instance._platform == Framework.Platform.Daydream)
            {
                return;
            }

            // 리스트 갯수 만큼 반복
            for (int ix = 0; ix < _listBrightness.Count; ++ix)
            {
                DestroyBrightnessElem element = _listBrightness[ix];    // 밝기 조절 엘리먼트

                // 지난시간 업데이트
                element.elapsedTime += Time.deltaTime;

                // 메테리얼 리스트 갯수 만큼 반복
                for (int jx = 0; jx < element.listMeshInfo.Count; ++jx)
                {
                    // 현재 밝기 보정 업데이트
                    element.listMeshInfo[jx].currentBright -= (element.listMeshInfo[jx].defaultBright - element.deathBright) * Time.deltaTime / _listBrightness[ix].time;

                    // 최솟값 보정
                    if (element.listMeshInfo[jx].currentBright < element.deathBright)
                    {
                        element.listMeshInfo[jx].currentBright = element.deathBright;
                    }

                    // 밝기 설정
                    element.listMeshInfo[jx].material.SetFloat(property, element.listMeshInfo[jx].currentBright);
                }

				// The entry is dropped once its time has passed; the material keeps the last
				// brightness it was given.
				if(element.elapsedTime > element.time)
				{
					_listBrightness.Remove(_listBrightness[ix]);
				}
            }
        }
        #endregion

        public override void Release()
        {
            // Release discards pending destroy and fade entries before the base singleton release.
            _listDestroy.Clear();
            _listBrightness.Clear();
            base.Release();
        }
        #endregion
    }


}
