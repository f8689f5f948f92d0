/*
 * Builds the request packets the client sends to the game server. Each request derives from
 * SendPacket and overrides GetCode for its packet code and GetURL for its endpoint through
 * CNetMgr.instance.GetUrl. It then either builds a JSON body with JsonSupport in GetJsonData, or
 * fills the shared _sendData dictionary with form fields in GetData. The JSON bodies read the
 * UserData and InventoryManager singletons at call time, so they reflect the user, stage and
 * inventory state that exists when GetJsonData runs. The schema classes are plain field holders
 * that CreateIDRequest and SaveRequest fill from inventory items and pass to AppendArray.
 */
namespace TELRATO
{
	using System.Collections.Generic;
	using System.Reflection;
	using System.Linq;

	public class PvPMatchRequest : SendPacket
	{
		public PvPMatchRequest() { }
		public override ESENDPACKET GetCode() { return ESENDPACKET.PK_SND_MATCH_DEFENDER; }

		public override string GetURL() { return CNetMgr.instance.GetUrl("/pvp/match"); }

		/// <summary>
		/// Besides whatever JsonSupport adds for the packet code, the body carries only the current
		/// user's _id.
		/// </summary>
		public override string GetJsonData()
		{
			JsonSupport js = new JsonSupport(GetCode());
			js.AppendString("_id", Singleton<UserData>.instance.User.Data.id);

			return js.SetEndString();
		}
	}

	public class PvPSetDefenderRequest : SendPacket
	{
		public PvPSetDefenderRequest() { }
		public override ESENDPACKET GetCode() { return ESENDPACKET.PK_SND_SET_DEFENDER; }

		public string strID { get; set; }
		public override string GetURL() { return CNetMgr.instance.GetUrl("/pvp/set"); }
		public override Dictionary<string, string> GetData()
		{
			return base.GetData();
		}

		private bool EquipWeapon(ItemInfo item, int unitindex)
		{
			if (((WeaponElem)item).MyUnitIndex == unitindex)
				return true;

			return false;
		}

		/// <summary>
		/// Sends the defender line-up as one nested object per occupied slot among the four
		/// Defender slots, keyed slot1 to slot4. A slot value is a unit index, and 0 means the slot
		/// is empty and its key is left out, so slots {5, 0, 7, 0} produce only slot1 and slot3.
		/// </summary>
		public override string GetJsonData()
		{
			JsonSupport js = new JsonSupport(GetCode());
			js.AppendString("_id", Singleton<UserData>.instance.User.Data.id);

			// slotList and slotNameList are read in parallel by position, so their order and their
			// length of four must stay in step with the loop bound.
			int[]		slotList		= new int[] { Singleton<UserData>.instance.Defender.slot1, Singleton<UserData>.instance.Defender.slot2, Singleton<UserData>.instance.Defender.slot3, Singleton<UserData>.instance.Defender.slot4 };
			string[]	slotNameList	= new string[] { "slot1", "slot2", "slot3", "slot4" };

			for (int i = 0; i < 4; i++)
			{
				int unitindex = slotList[i];
				if (unitindex == 0)
					continue;

				js.StartObject(slotNameList[i]);
				{
					// Looks the unit up by its index, then finds the engine and radar by the
					// unit's ItemSN. Weapons below are matched by unit index instead.
					UnitElem	unit		= Singleton<InventoryManager>.instance.FindItemOfIndexAtFirst<UnitElem>(EItemType.Unit, unitindex);
					// The _id key carries the literal text "unit", not a serial number.
					js.AppendString("_id", "unit");
					js.AppendString("level", unit.MyUnitLevel);
					js.AppendString("classId", unit.classId);
					js.AppendString("index", unit.ItemIndex);

					EngineElem	engine		= (EngineElem)Singleton<InventoryManager>.instance.FindItemOfEquipUnitSN(EItemType.Engine, unit.ItemSN);
					// An unequipped engine or radar is sent as index 0.
					js.AppendString("engineIndex", engine == null ? 0 : engine.ItemIndex);

					RadarElem	radar		= (RadarElem)Singleton<InventoryManager>.instance.FindItemOfEquipUnitSN(EItemType.Radar, unit.ItemSN);
					js.AppendString("radarIndex", radar == null ? 0 : radar.ItemIndex);

					List<ItemContext>	itemList		= Singleton<InventoryManager>.instance.ItemList;
					// Collects every weapon whose MyUnitIndex equals this slot's unit index. The
					// WeaponElem cast runs only after the type test passes, because &&
					// short-circuits. A unit with no weapons yields an empty weaponIndex array.
					List<int>			weaponIndexList	= itemList
						.Where(item => item.ItemInfo.ItemType == EItemType.Weapon && ((WeaponElem)item.ItemInfo).MyUnitIndex == unitindex)
						.Select(item => item.ItemInfo.ItemIndex)
						.ToList();

					js.AppendArray<int>(weaponIndexList, "weaponIndex");
				}
				// Closes the slotN object opened above; StartObject and EndObject must stay paired
				// for each non-empty slot.
				js.EndObject();
			}

			return js.SetEndString();
		}

	}


	/// <summary>
	/// Shape of one unit entry in the account payload: _id holds the item serial number as text and
	/// index holds the item index, plus class, level and experience.
	/// </summary>
	public class UnitSchema
	{
		public string		_id;
		public int			index;
		public int			classId;
		public int			level;
		public int			exp;
	}

	/// <summary>
	/// Radar, engine and weapon entries share one shape: their own serial as _id, the serial of the
	/// unit they are fitted to as unitId, and their item index.
	/// </summary>
	public class RadarSchema
	{
		public string		_id;
		public string		unitId;
		public int			index;
	}

	public class EngineSchema
	{
		public string		_id;
		public string		unitId;
		public int			index;
	}

	public class WeaponSchema
	{
		public string		_id;
		public string		unitId;
		public int			index;
	}


	/// <summary>
	/// Base for every request; subclasses override only what they need. The defaults give
	/// PK_SND_ENTRY, a null URL, a null JSON body and the _sendData dictionary.
	/// </summary>
	public class SendPacket
	{
		/// <summary>
		/// Shared by GetData and GetPropertyData and kept across calls on the same instance, so
		/// entries added once stay until something clears them.
		/// </summary>
		protected readonly Dictionary<string, string> _sendData = new Dictionary<string, string>();

		public SendPacket()
		{
			
		}

		public virtual ESENDPACKET GetCode() { return ESENDPACKET.PK_SND_ENTRY; }
		public virtual string GetURL() { return null; }
		public virtual Dictionary<string, string> GetData()
		{
			return _sendData;
		}

		public virtual string GetJsonData()
		{
			return null;
		}

		/// <summary>
		/// Copies each property declared directly on the concrete request type into _sendData as
		/// name to ToString() text. Public and non-public properties are both read, and inherited
		/// ones are excluded by DeclaredOnly. For RemoveIDRequest with strID "abc" this adds
		/// {"strID": "abc"}.
		/// </summary>
		public virtual Dictionary<string, string> GetPropertyData()
		{
			const BindingFlags BINDING_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			PropertyInfo[] arrInfo = GetType().GetProperties(BINDING_FLAGS);

			foreach (PropertyInfo info in arrInfo)
			{
				// An exception from one property is swallowed and that property is skipped. A null
				// value fails on ToString, and a name already in _sendData, as on a second call,
				// fails on Add. The remaining properties are still processed.
				try
				{
					_sendData.Add(info.Name, info.GetValue(this, null).ToString());
				}
				catch
				{

				}
			}

			return _sendData;
		}
	}

	public class RemoveIDRequest : SendPacket
	{
		public RemoveIDRequest() { }
		public override ESENDPACKET GetCode() { return ESENDPACKET.PK_SND_REMOVE_ACCOUNT; }

		public string strID { get; set; }
		public override string GetURL() { return CNetMgr.instance.GetUrl("/account/remove"); }
		/// <summary>
		/// Identifies the account by platform_type 1 and the platform token held in strID.
		/// </summary>
		public override string GetJsonData()
		{
			JsonSupport js = new JsonSupport(GetCode());
			js.AppendString("platform_type", 1);
			js.AppendString("platform_token", strID);

			return js.SetEndString();
		}

	}


	public class CreateIDRequest : SendPacket
	{
		public CreateIDRequest() { }
		public override ESENDPACKET GetCode() { return ESENDPACKET.PK_SND_CREATE_ACCOUNT; }

		public string strID { get; set; }
		public override string GetURL() { return CNetMgr.instance.GetUrl("/account/create"); }
		public override Dictionary<string, string> GetData()
		{
			return base.GetData();
		}

		/// <summary>
		/// Builds the new account's starting data; platform_type and platform_token identify the
		/// account. The user object carries level and exp from UserData, gold and dollar fixed at
		/// 100, and the stage progress list.
		/// </summary>
		public override string GetJsonData()
		{
			JsonSupport js = new JsonSupport(GetCode());
			js.AppendString("platform_type", 1);
			js.AppendString("platform_token", strID);

			// user
			js.StartObject("user");
			{
				js.AppendString("level", Singleton<UserData>.instance.User.Data.level);
				js.AppendString("exp", Singleton<UserData>.instance.User.Data.exp);
				js.AppendString("gold", 100);
				js.AppendString("dollar", 100);

				// stage
				js.StartObject("stage");
				{
					js.AppendArray<StageElement>(Singleton<UserData>.instance.Stage.clearList, "progress");
				}
				// Closes only the stage object. user stays open, so the unit, radar, engine and
				// weapon arrays below are written inside user until the EndObject after the weapon
				// array.
				js.EndObject();
			}
			
			// Each inventory list of units, radars, engines and weapons is copied into its schema
			// list and appended as its own array; an item type with no items gives an empty array.
			List<ItemContext>	 itemList		 = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Unit);
			List<UnitSchema>	 unitList		 = new List<UnitSchema>();
			for (int i = 0; i < itemList.Count; i++)
			{
				UnitSchema schema		= new UnitSchema();
				UnitElem	unit		= (UnitElem)itemList[i].ItemInfo;

				// Unit _id comes from ItemSN, while the parts below record MyUnitSN in unitId;
				// both are serial numbers turned into text with ToString.
				schema._id				= unit.ItemSN.ToString();
				schema.classId			= unit.classId;
				schema.index			= unit.ItemIndex;
				schema.level			= unit.MyUnitLevel;
				schema.exp				= unit.PlayerUnitExpValue;

				unitList.Add(schema);
			}

			js.AppendArray<UnitSchema>(unitList, "unit");

			List<ItemContext>	 radarItemList = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Radar);
			List<RadarSchema>	 radarList		 = new List<RadarSchema>();
			for (int i = 0; i < radarItemList.Count; i++)
			{
				RadarSchema schema		= new RadarSchema();
				RadarElem	unit		= (RadarElem)radarItemList[i].ItemInfo;

				schema._id				= unit.ItemSN.ToString();
				schema.unitId			= unit.MyUnitSN.ToString();
				schema.index			= unit.ItemIndex;

				radarList.Add(schema);
			}

			js.AppendArray<RadarSchema>(radarList, "radar");

			List<ItemContext>	 engineItemList = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Engine);
			List<EngineSchema>	 engineList		 = new List<EngineSchema>();
			for (int i = 0; i < engineItemList.Count; i++)
			{
				EngineSchema	schema		= new EngineSchema();
				EngineElem		unit		= (EngineElem)engineItemList[i].ItemInfo;

				schema._id					= unit.ItemSN.ToString();
				schema.unitId				= unit.MyUnitSN.ToString();
				schema.index				= unit.ItemIndex;

				engineList.Add(schema);
			}

			js.AppendArray<EngineSchema>(engineList, "engine");

			List<ItemContext>	 weaponItemList = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Weapon);
			List<WeaponSchema>	 weaponList		 = new List<WeaponSchema>();
			for (int i = 0; i < weaponItemList.Count; i++)
			{
				WeaponSchema	schema		= new WeaponSchema();
				WeaponElem		unit		= (WeaponElem)weaponItemList[i].ItemInfo;

				schema._id					= unit.ItemSN.ToString();
				schema.unitId				= unit.MyUnitSN.ToString();
				schema.index				= unit.ItemIndex;

				weaponList.Add(schema);
			}

			js.AppendArray<WeaponSchema>(weaponList, "weapon");

			// Closes the user object opened above, after the four item arrays.
			js.EndObject();

			return js.SetEndString();
		}

	}

	public class LoginRequest : SendPacket
	{
		public LoginRequest() { }
		public override ESENDPACKET GetCode() { return ESENDPACKET.PK_SND_LOGIN; }

		public string strToken { get; set; }
		public string nID { get; set; }
		public override string GetURL() { return CNetMgr.instance.GetUrl("/account/login"); }
		public override Dictionary<string, string> GetData()
		{
			return base.GetData();
		}

		/// <summary>
		/// Sends platform_type 1 and strToken; nID is not part of the JSON body.
		/// </summary>
		public override string GetJsonData()
		{
			JsonSupport js = new JsonSupport(GetCode());
			js.AppendString("platform_type", 1);
			js.AppendString("platform_token", strToken);

			return js.SetEndString();
		}

	}

	public class GetRequest : SendPacket
	{
		public GetRequest() { }
		public override ESENDPACKET GetCode() { return ESENDPACKET.PK_SND_GET_DATA; }

		public override string GetURL() { return CNetMgr.instance.GetUrl("/account/get"); }
		public override Dictionary<string, string> GetData()
		{
			return base.GetData();
		}

		public override string GetJsonData()
		{
			JsonSupport js = new JsonSupport(GetCode());
			js.AppendString("_id", Singleton<UserData>.instance.User.Data.id);

			return js.SetEndString();
		}

	}

	public class SaveRequest : SendPacket
	{
		public SaveRequest() { }
		public override ESENDPACKET GetCode() { return ESENDPACKET.PK_SND_SAVE_DATA; }

		public override string GetURL() { return CNetMgr.instance.GetUrl("/account/save"); }
		public override Dictionary<string, string> GetData()
		{
			return base.GetData();
		}

		/// <summary>
		/// Uses the same layout as CreateIDRequest's body, with two differences. The account is
		/// named by the user's _id instead of platform fields. Gold and dollar are the current
		/// ItemValue of the matching money items in InventoryManager rather than fixed amounts.
		/// </summary>
		public override string GetJsonData()
		{
			JsonSupport js = new JsonSupport(GetCode());
			js.AppendString("_id", Singleton<UserData>.instance.User.Data.id);

			// user
			js.StartObject("user");
			{
				js.AppendString("level", Singleton<UserData>.instance.User.Data.level);
				js.AppendString("exp", Singleton<UserData>.instance.User.Data.exp);
				js.AppendString("gold", Singleton<InventoryManager>.instance.GetMoney(EItemType.Gold).ItemValue);
				js.AppendString("dollar", Singleton<InventoryManager>.instance.GetMoney(EItemType.Dollar).ItemValue);

				// stage
				js.StartObject("stage");
				{
					js.AppendArray<StageElement>(Singleton<UserData>.instance.Stage.clearList, "progress");
				}
				js.EndObject();

			}
			

			List<ItemContext>	 itemList		 = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Unit);
			List<UnitSchema>	 unitList		 = new List<UnitSchema>();
			for (int i = 0; i < itemList.Count; i++)
			{
				UnitSchema schema		= new UnitSchema();
				UnitElem	unit		= (UnitElem)itemList[i].ItemInfo;

				schema._id				= unit.ItemSN.ToString();
				schema.index			= unit.ItemIndex;
				schema.classId			= unit.classId;
				schema.level			= unit.MyUnitLevel;
				schema.exp				= unit.PlayerUnitExpValue;

				unitList.Add(schema);
			}

			js.AppendArray<UnitSchema>(unitList, "unit");

			List<ItemContext>	 radarItemList = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Radar);
			List<RadarSchema>	 radarList		 = new List<RadarSchema>();
			for (int i = 0; i < radarItemList.Count; i++)
			{
				RadarSchema schema		= new RadarSchema();
				RadarElem	unit		= (RadarElem)radarItemList[i].ItemInfo;

				schema._id				= unit.ItemSN.ToString();
				schema.unitId			= unit.MyUnitSN.ToString();
				schema.index			= unit.ItemIndex;

				radarList.Add(schema);
			}

			js.AppendArray<RadarSchema>(radarList, "radar");

			List<ItemContext>	 engineItemList = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Engine);
			List<EngineSchema>	 engineList		 = new List<EngineSchema>();
			for (int i = 0; i < engineItemList.Count; i++)
			{
				EngineSchema	schema		= new EngineSchema();
				EngineElem		unit		= (EngineElem)engineItemList[i].ItemInfo;

				schema._id					= unit.ItemSN.ToString();
				schema.unitId				= unit.MyUnitSN.ToString();
				schema.index				= unit.ItemIndex;

				engineList.Add(schema);
			}

			js.AppendArray<EngineSchema>(engineList, "engine");

			List<ItemContext>	 weaponItemList = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Weapon);
			List<WeaponSchema>	 weaponList		 = new List<WeaponSchema>();
			for (int i = 0; i < weaponItemList.Count; i++)
			{
				WeaponSchema	schema		= new WeaponSchema();
				WeaponElem		unit		= (WeaponElem)weaponItemList[i].ItemInfo;

				schema._id					= unit.ItemSN.ToString();
				schema.unitId				= unit.MyUnitSN.ToString();
				schema.index				= unit.ItemIndex;

				weaponList.Add(schema);
			}

			js.AppendArray<WeaponSchema>(weaponList, "weapon");

			// Closes user, which, as in CreateIDRequest, wraps the stage object and all four item
			// arrays.
			js.EndObject();

			return js.SetEndString();
		}

	}

	/// <summary>
	/// Form-field request with no JSON body: GetJsonData stays the base version and returns null,
	/// so the payload is the dictionary from GetData.
	/// </summary>
	public class LoadDataRequest : SendPacket
	{
		public LoadDataRequest() { }
		public override ESENDPACKET GetCode() { return ESENDPACKET.PK_SND_LOGIN; }

		public string nUId { get; set; }
		public string SKey { get; set; }
		public string DBNum { get; set; }
		public string SyncData { get; set; }

		public override string GetURL() { return CNetMgr.instance.GetUrl("api/loaddata.php"); }
		/// <summary>
		/// Clears first because _sendData lives across calls and Dictionary.Add throws on a key
		/// that already exists. With the clear, each call yields exactly the four current property
		/// values, null ones included.
		/// </summary>
		public override Dictionary<string, string> GetData()
		{
			_sendData.Clear();
			_sendData.Add("nUId", nUId);
			_sendData.Add("SKey", SKey);
			_sendData.Add("DBNum", DBNum);
			_sendData.Add("SyncData", SyncData);
			return base.GetData();
		}
	}
}
