/*
 * Shows a gunship model under this object and fits weapon, engine and radar parts to named sockets
 * in its hierarchy. A static instance is set on Awake and cleared on destroy. The model is loaded
 * first, and parts are attached after it, because sockets are searched under this transform.
 * Attaching a part can record a start time, and Update uses it to pulse the part's material
 * colour. The effect type and colours are single fields shared by every weapon and the inner part,
 * so each attach call overwrites them for all.
 */
using System;
using System.Text;
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO
{
	public class GunshipModelManager : MonoBehaviour
	{
		private const string _commonPartsPrefix = "Models/Parts/Common/Prefab/";

		/// <summary>
		/// Assigned in Awake and cleared in OnDestroy, so it refers to the most recently woken
		/// instance.
		/// </summary>
		public static GunshipModelManager _instance = null;

		public GameObject _lobbyObject;

		public GameObject _hangarObject;

		public Material _partsMaterial;

		[HideInInspector]
		public GameObject _gunshipObj;

		[HideInInspector]
		public List<WeaponObject> _listWeaponObject = new List<WeaponObject>();

		/// <summary>
		/// Holds the one engine or radar part that is shown; attaching either replaces it.
		/// </summary>
		private InnerObject _innerObject;

		public float _rotateSpeed = 5f;

		/// <summary>
		/// Colours for the inner part's pulse, which blends from source to destination and back.
		/// </summary>
		private Color _sourceColor = Color.white;

		private Color _destColor = Color.white;

		private Color _weaponDestColor = Color.white;

		private Material _corePartsMaterial;

		private EEffectType _effectType;

		private EBackGroundModelType _modelGroundType;

		private void Awake()
		{
			GunshipModelManager._instance = this;
		}

		private void OnDestroy()
		{
			GunshipModelManager._instance = null;
		}

		/// <summary>
		/// Weapons whose attach time is zero are skipped. For the rest, Infinity pulses forever;
		/// otherwise the pulse lasts three seconds. After that, Default zeroes the time so the
		/// weapon stops updating, and SelfDestory leaves the time as it is and skips the weapon
		/// each frame.
		/// </summary>
		private void Update()
		{
			for (int i = 0; i < this._listWeaponObject.Count; i++)
			{
				WeaponObject weaponObject = this._listWeaponObject[i];
				if (weaponObject._fAttachTime == 0f)
				{
					continue;
				}
				float num = Time.time - weaponObject._fAttachTime;
				bool flag = false;
				EEffectType effectType = this._effectType;
				if (effectType != EEffectType._1_Infinity)
				{
					flag = false;
				}
				else
				{
					flag = true;
				}
				if (!flag && !(num <= 3f))
				{
					effectType = this._effectType;
					if (effectType != EEffectType._0_Default)
					{
						continue;
					}
					weaponObject._fAttachTime = 0f;
				}
				else
				{
					for (int j = 0; j < weaponObject._listMaterial.Count; j++)
					{
						weaponObject._listMaterial[j].SetColor("_EmissionColor", this.GetColor(num));
					}
				}
			}
			// The inner part's attach time is not checked for zero here, so under Infinity it
			// pulses even when it was attached without an effect.
			if (this._innerObject != null)
			{
				float num2 = Time.time - this._innerObject._fAttachTime;
				bool flag2 = false;
				EEffectType effectType = this._effectType;
				if (effectType != EEffectType._1_Infinity)
				{
					flag2 = false;
				}
				else
				{
					flag2 = true;
				}
				// Returning ends Update, which is safe only because the inner part is handled
				// last.
				if (flag2 || num2 <= 3f)
				{
					this._innerObject._material.SetColor("_Color", this.GetInnerColor(num2));
					return;
				}
				switch (this._effectType)
				{
				// The source colour is restored once, and the zeroed time stops this branch from
				// running again.
				case EEffectType._0_Default:
					if (this._innerObject._fAttachTime != 0f)
					{
						this._innerObject._fAttachTime = 0f;
						this._innerObject._material.SetColor("_Color", this._sourceColor);
					}
					break;
				// With this type, the inner part is destroyed once its three-second pulse ends.
				case EEffectType._2_SelfDestory:
					if (this._innerObject._fAttachTime != 0f)
					{
						this.DetachInnerObject();
					}
					break;
				}
			}
		}

		/// <summary>
		/// Scales the weapon colour by a triangle wave over the fractional second. A value of 3.25
		/// gives fraction 0.25 and factor 0.5, 3.5 gives 1, and 3.75 gives (1 - 0.75) * 2 = 0.5, so
		/// the colour peaks each half second. Alpha is forced to 1.
		/// </summary>
		private Color GetColor(float fTime)
		{
			float num = fTime - (float)((int)fTime);
			if (num <= 0.5f)
			{
				num *= 2f;
			}
			else
			{
				num = (1f - num) * 2f;
			}
			Color weaponDestColor = this._weaponDestColor * num;
			weaponDestColor.a = 1f;
			return weaponDestColor;
		}

		/// <summary>
		/// Uses the same one-second triangle factor as GetColor to move from source to destination
		/// and back. With a factor of 0.5, the result is source + (dest - source) * 0.5, the
		/// midpoint, with alpha forced to 1.
		/// </summary>
		private Color GetInnerColor(float fTime)
		{
			Color sourceColor = this._sourceColor;
			Color value = this._destColor - this._sourceColor;
			float num = fTime - (float)((int)fTime);
			if (num <= 0.5f)
			{
				num *= 2f;
			}
			else
			{
				num = (1f - num) * 2f;
			}
			value *= num;
			sourceColor += value;
			sourceColor.a = 1f;
			return sourceColor;
		}

		/// <summary>
		/// Returns at once when no gunship is loaded, so attached parts are cleared only along with
		/// a model.
		/// </summary>
		public void ClearGunship()
		{
			if (this._gunshipObj == null)
			{
				return;
			}
			this.ClearParts();
			ResourceManager.ReturnObject(this._gunshipObj);
			this._gunshipObj = null;
			if (base.transform.childCount <= 0)
			{
				return;
			}
			// Destroy is deferred until the end of the frame, so childCount stays fixed while this
			// loop runs over every remaining child.
			for (int i = 0; i < base.transform.childCount; i++)
			{
				Transform child = base.transform.GetChild(i);
				UnityEngine.Object.DestroyObject(child.gameObject);
			}
		}

		public void ClearParts()
		{
			this.DetachInnerObject();
			this.ClearWeapon();
		}

		/// <summary>
		/// Runs until the list is empty, because DetachWeapon removes every entry that shares the
		/// first entry's serial number.
		/// </summary>
		public void ClearWeapon()
		{
			int num = 0;
			while (0 < this._listWeaponObject.Count)
			{
				this.DetachWeapon(this._listWeaponObject[num]._weaponElem);
				num--;
				num++;
			}
		}

		public GameObject LoadGunship(string strGunshipPath)
		{
			this.ClearGunship();
			// Only this loader adds the gunship folder prefix; the async loader passes its path
			// unchanged.
			string str = string.Format("Models/Unit/Gunship/{0}", strGunshipPath);
			this._gunshipObj = Singleton<ResourceManager>.instance.LoadResource<GameObject>(str, true, false);
			if (this._gunshipObj != null)
			{
				Utility.SetParent(this._gunshipObj, base.transform, true);
			}
			if (this._gunshipObj != null)
			{
				Animator component = this._gunshipObj.GetComponent<Animator>();
				if (component != null)
				{
					// The Stop flag is set on the model's animator, and the rotor blade objects
					// are switched on so they stay visible.
					component.SetBool("Stop", true);
				}
				Transform transform = Utility.SearchHierarchyForTransform(this._gunshipObj.transform, "MainRotor_Blade_01");
				Transform transform2 = Utility.SearchHierarchyForTransform(this._gunshipObj.transform, "TailRotor_Blade_01");
				if (null != transform)
				{
					transform.gameObject.SetActive(true);
				}
				if (null != transform2)
				{
					transform2.gameObject.SetActive(true);
				}
			}
			return this._gunshipObj;
		}

		/// <summary>
		/// The old model is cleared at once, and _gunshipObj stays null until the coroutine
		/// delivers. The callback runs even when the load fails, and then receives null.
		/// </summary>
		public void LoadAsycGunship(string strGunshipPath, Action<GameObject> callback = null)
		{
			this.ClearGunship();
			base.StartCoroutine(Singleton<ResourceManager>.instance.LoadResourceAsync<GameObject>(strGunshipPath, true, delegate(UnityEngine.Object o)
			{
				this._gunshipObj = (o as GameObject);
				if (this._gunshipObj != null)
				{
					this._gunshipObj.transform.SetParent(base.transform);
					this._gunshipObj.transform.localPosition = Vector3.zero;
					this._gunshipObj.transform.localRotation = Quaternion.identity;
					Animator component = this._gunshipObj.GetComponent<Animator>();
					if (component != null)
					{
						component.SetBool("Stop", true);
					}
					Transform transform = Utility.SearchHierarchyForTransform(this._gunshipObj.transform, "MainRotor_Blade_01");
					Transform transform2 = Utility.SearchHierarchyForTransform(this._gunshipObj.transform, "TailRotor_Blade_01");
					if (null != transform)
					{
						transform.gameObject.SetActive(true);
					}
					if (null != transform2)
					{
						transform2.gameObject.SetActive(true);
					}
				}
				if (callback != null)
				{
					callback(this._gunshipObj);
				}
			}));
		}

		/// <summary>
		/// matHandler is not used here, so weapon entries get their objects but no materials
		/// through this path.
		/// </summary>
		private void LoadObject(string strSocketName, string strResourcePath, Action<GameObject> objHandler, Action<Material> matHandler)
		{
			MeshRenderer partsMeshRenderer = this.GetPartsMeshRenderer(strSocketName, strResourcePath, objHandler);
			if (partsMeshRenderer != null)
			{
			}
		}

		/// <summary>
		/// Nothing is spawned when the shared core material cannot be loaded. Otherwise, the part's
		/// renderer gets its own copy, set to black, and that copy is passed to matHandler so
		/// Update can animate it.
		/// </summary>
		private void LoadCoreParts(string strSocketName, string strResourcePath, Action<GameObject> objHandler, Action<Material> matHandler)
		{
			this.SetCorePartsMaterial();
			if (this._corePartsMaterial == null)
			{
				return;
			}
			MeshRenderer partsMeshRenderer = this.GetPartsMeshRenderer(strSocketName, strResourcePath, objHandler);
			if (partsMeshRenderer != null)
			{
				Material material = partsMeshRenderer.material;
				if (material != null)
				{
					Material material2 = UnityEngine.Object.Instantiate<Material>(this._corePartsMaterial);
					material2.SetColor("_Color", new Color(0f, 0f, 0f));
					partsMeshRenderer.material = material2;
					if (matHandler != null)
					{
						matHandler(material2);
					}
				}
			}
		}

		/// <summary>
		/// Searches the whole hierarchy under this manager for the socket. The loaded object is
		/// reset to the socket's origin, and objHandler runs before the first MeshRenderer in its
		/// children is returned. Null is returned when the socket or resource is missing.
		/// </summary>
		private MeshRenderer GetPartsMeshRenderer(string strSocketName, string strResourcePath, Action<GameObject> objHandler)
		{
			MeshRenderer result = null;
			Transform transform = Utility.SearchHierarchyForTransform(base.transform, strSocketName);
			if (transform != null)
			{
				GameObject gameObject = Singleton<ResourceManager>.instance.LoadResource<GameObject>(strResourcePath, true, false);
				if (gameObject != null)
				{
					gameObject.transform.SetParent(transform);
					gameObject.transform.localPosition = Vector3.zero;
					gameObject.transform.localRotation = Quaternion.identity;
					gameObject.transform.localScale = Vector3.one;
					if (objHandler != null)
					{
						objHandler(gameObject);
					}
					result = gameObject.GetComponentInChildren<MeshRenderer>();
				}
			}
			return result;
		}

		/// <summary>
		/// Loads the material once and caches it; the load is tried again only while it is still
		/// null.
		/// </summary>
		private void SetCorePartsMaterial()
		{
			if (this._corePartsMaterial == null)
			{
				this._corePartsMaterial = Singleton<ResourceManager>.instance.LoadResource<Material>("Material/Parts/CoreParts", false, true);
			}
		}

		/// <summary>
		/// Passing an effect type or colour changes them for every weapon. An existing weapon in
		/// the same base group is removed first. One object is loaded per socket name of the group.
		/// When no base data is found, the entry is still added, with no objects.
		/// </summary>
		public void AttachWeapon(WeaponElem weaponElem, bool bEffect = false, EEffectType? effectType = null, Color? cWeaponEffectColor = null)
		{
			if (effectType != null)
			{
				this._effectType = effectType.Value;
			}
			if (cWeaponEffectColor != null)
			{
				this._weaponDestColor = cWeaponEffectColor.Value;
			}
			for (int i = 0; i < this._listWeaponObject.Count; i++)
			{
				if (this._listWeaponObject[i]._weaponElem.WeaponBaseGroupIndex == weaponElem.WeaponBaseGroupIndex)
				{
					this.DetachWeapon(this._listWeaponObject[i]._weaponElem);
					break;
				}
			}
			WeaponObject weaponObject = new WeaponObject();
			weaponObject._weaponElem = weaponElem;
			if (bEffect)
			{
				weaponObject._fAttachTime = Time.time;
			}
			else
			{
				weaponObject._fAttachTime = 0f;
			}
			// These closures fill the entry before it is added to the list, since LoadObject calls
			// them synchronously.
			Action<GameObject> objHandler = delegate(GameObject obj)
			{
				weaponObject._listObj.Add(obj);
			};
			Action<Material> matHandler = delegate(Material mat)
			{
				weaponObject._listMaterial.Add(mat);
			};
			WeaponBaseGroupData weaponBaseGroupData = Singleton<TableManager>.instance.weaponBaseGroupTable.Find(weaponElem.WeaponBaseGroupIndex);
			WeaponBaseData weaponBaseData = Singleton<TableManager>.instance.weaponbasetable.FindIndex(weaponElem.ItemIndex);
			for (int j = 0, len = weaponBaseGroupData.SocketNames.Count; j < len; j++)
			{
				if (weaponBaseData != null)
				{
					this.LoadObject(weaponBaseGroupData.SocketNames[j], weaponBaseData._strResourcePath, objHandler, matHandler);
				}
			}
			this._listWeaponObject.Add(weaponObject);
		}

		/// <summary>
		/// Compares serial numbers, not groups, and removes every match. The i-- makes the next
		/// pass read the element that moved into the freed slot.
		/// </summary>
		public void DetachWeapon(WeaponElem weaponElem)
		{
			for (int i = 0; i < this._listWeaponObject.Count; i++)
			{
				if (this._listWeaponObject[i]._weaponElem.ItemSN == weaponElem.ItemSN)
				{
					for (int j = 0; j < this._listWeaponObject[i]._listObj.Count; j++)
					{
						UnityEngine.Object.DestroyObject(this._listWeaponObject[i]._listObj[j]);
					}
					this._listWeaponObject.RemoveAt(i--);
				}
			}
		}

		/// <summary>
		/// The colours are set before the old part is detached. The new part is kept only if both
		/// its object and its material came back from LoadCoreParts. Without an effect it shows the
		/// source colour at once; with an effect, Update pulses it from the recorded time.
		/// </summary>
		private void AttachInnerObject(bool bEffect, string socketName, string resPath, Color sourceColor, Color destColor)
		{
			this._sourceColor = sourceColor;
			this._destColor = destColor;
			this.DetachInnerObject();
			InnerObject innerObject = new InnerObject();
			if (bEffect)
			{
				innerObject._fAttachTime = Time.time;
			}
			else
			{
				innerObject._fAttachTime = 0f;
			}
			this.LoadCoreParts(socketName, "Models/Parts/Common/Prefab/" + resPath, delegate(GameObject obj)
			{
				innerObject._obj = obj;
			}, delegate(Material mat)
			{
				if (mat != null)
				{
					innerObject._material = mat;
				}
			});
			if (innerObject._obj != null && innerObject._material != null)
			{
				this._innerObject = innerObject;
				if (!bEffect)
				{
					innerObject._material.SetColor("_Color", this._sourceColor);
				}
			}
			else
			{
				innerObject = null;
			}
		}

		public void AttachEngine(EngineData engineData, bool bEffect, EEffectType effectType, Color sourceColor, Color destColor)
		{
			this._effectType = effectType;
			this.AttachInnerObject(bEffect, "soc_UI_Engine_01", engineData._strResourcePath, sourceColor, destColor);
		}

		public void DetachInnerObject()
		{
			if (this._innerObject != null)
			{
				UnityEngine.Object.DestroyObject(this._innerObject._obj);
			}
			this._innerObject = null;
		}

		public void AttachRadar(RadarData radarData, bool bEffect, EEffectType effectType, Color sourceColor, Color destColor)
		{
			this._effectType = effectType;
			this.AttachInnerObject(bEffect, "soc_UI_Radar_01", radarData._strResourcePath, sourceColor, destColor);
		}

		/// <summary>
		/// Restarts the pulse for every weapon in the group. This works only while the effect type
		/// allows pulsing, or within three seconds of the restart.
		/// </summary>
		public void SetWeaponEffect(int iWeaponBaseGroupIndex)
		{
			for (int i = 0; i < this._listWeaponObject.Count; i++)
			{
				if (this._listWeaponObject[i]._weaponElem.WeaponBaseGroupIndex == iWeaponBaseGroupIndex)
				{
					this._listWeaponObject[i]._fAttachTime = Time.time;
				}
			}
		}

		/// <summary>
		/// Builds the texture resource name from the unit's mobile path and upgrade skin. A path
		/// "x_abc" with skin 3 becomes "mplayerunittexture_abc03". The path must contain an
		/// underscore, and the loaded object must carry TextureResources.
		/// </summary>
		public void SetMaterial(int unitIndex, string bodyName = "body_01")
		{
			Transform transform = Utility.SearchHierarchyForTransform(base.transform, bodyName);
			if (transform != null)
			{
				Renderer component = transform.GetComponent<Renderer>();
				if (component != null)
				{
					UnitElem unitElem = Singleton<UserData>.instance.Unit.Find(unitIndex);
					if (unitElem != null)
					{
						PlayerUnitUpgradeData upgradeData = Singleton<TableManager>.instance.unitUpgradeTable.Find(unitElem.UpgradeIndex);
						if (upgradeData != null)
						{
							int skinNum = Singleton<TableManager>.instance.unitUpgradeTable.Find(unitElem.UpgradeIndex).SkinNum;
							PlayerUnitData data = Singleton<TableManager>.instance.playerUnitTable.GetData(unitIndex);
							if (data != null)
							{
								StringBuilder stringBuilder = new StringBuilder();
								stringBuilder.Append("mplayerunittexture_");
								string[] array = data.MobileResourcePath.Split(new char[]
								{
									'_'
								});
								stringBuilder.Append(array[1]);
								stringBuilder.Append(string.Format("{0:D2}", skinNum));
								GameObject gameObject = Singleton<ResourceManager>.instance.LoadResource<GameObject>(stringBuilder.ToString(), true, false);
								if (gameObject != null)
								{
									component.material.SetTexture("_MainTex", gameObject.GetComponent<TextureResources>()._textureResource);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Does nothing unless both objects are assigned or when the type is unchanged. The field
		/// starts as lobby, so a first call with lobby leaves the objects in their scene state.
		/// </summary>
		public void SetBackGroundModel(EBackGroundModelType type)
		{
			if (this._lobbyObject == null || this._hangarObject == null)
			{
				return;
			}
			if (this._modelGroundType == type)
			{
				return;
			}
			this._modelGroundType = type;
			switch (type)
			{
			case EBackGroundModelType.lobby:
				this._lobbyObject.SetActive(true);
				this._hangarObject.SetActive(false);
				break;
			case EBackGroundModelType.hangar:
				this._lobbyObject.SetActive(false);
				this._hangarObject.SetActive(true);
				break;
			}
		}

		private class InnerObject
		{
			public GameObject _obj;

			public Material _material;

			public float _fAttachTime;
		}

		public enum EBackGroundModelType
		{
			lobby = 0,
			hangar = 1,
		}

		public enum EEffectType
		{
			_0_Default = 0,
			_1_Infinity = 1,
			_2_SelfDestory = 2,
		}
	}
}
