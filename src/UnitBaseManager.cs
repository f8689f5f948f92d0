/*
 * Loads unit base rows from a JSON array resource into a dictionary keyed by UnitBaseIndex, and
 * looks rows up by that index. CreateDictionary is the public entry point and hands the resource
 * name to LoadJson. LoadJson maps each array element onto UnitBaseJson, and FindIndex returns the
 * matching row or null.
 */
using System.Collections.Generic;
using UnityEngine;



namespace TELRATO
{
  /// <summary>
  /// One unit base row. LitJson fills these properties by matching JSON field names to property
  /// names.
  /// </summary>
  public class UnitBaseJson  
  {
       public int UnitBaseIndex { get; set; }
      public string ResourceName { get; set; }     
      public string ModelName { get; set; }
      public string UnitName { get; set; }
      public int UnitType { get; set; }
      public int UnitClass { get; set; }
      public int UnitTierRank { get; set; } 
      public int HP { get; set; } 
      public int VehicleMoveBase { get; set; }
      public int TurretMoveBase { get; set; }
      public int AIIndex { get; set; } 
      public int ShieldGroupIndex { get; set; }
      public int ArmorGroupIndex { get; set; }
      public int Body { get; set; } 
      public int SkinGroupIndex { get; set; } 
      public int WeaponGroupIndex1 { get; set; } 
      public int WeaponGroupIndex2 { get; set; }
      public int WeaponGroupIndex3 { get; set; }
      public int WeaponGroupIndex4 { get; set; }
      public int WeaponGroupIndex5 { get; set; }
      public int EngineGroupIndex { get; set; } 
      public int RadarGroupIndex { get; set; }
      public int CockPitIndex { get; set; }
      public int SummaryText { get; set; }
      public int Icon1 { get; set; }


  }


  public class UnitBaseManager
  {
    /// <summary>
    /// Rows keyed by UnitBaseIndex. Loading only adds entries and never clears earlier ones.
    /// </summary>
    private Dictionary<int, UnitBaseJson>				_UnitBaseDictionary = new Dictionary<int, UnitBaseJson>();

    public UnitBaseManager ()
	{
	 
	}
	
    /// <summary>
    /// Adds onto whatever is already stored. Calling it twice with the same file repeats every key,
    /// so the first duplicate ends that second load.
    /// </summary>
    public void CreateDictionary (string fileName)
	{                
      LoadJson (fileName);
	}

    void LoadJson(string fileName)
    {
      UnityEngine.TextAsset		textAsset = Singleton<ResourceManager>.instance.LoadResource<UnityEngine.TextAsset>(fileName);

         // If the resource does not load, the dictionary stays as it was and no error is logged
         // here.
         if (textAsset != null)
         {
          try
          {
            LitJson.JsonData json = LitJson.JsonMapper.ToObject (textAsset.text);

            for (int i = 0; i < json.Count; i++)
            {
              // Each element is serialized back to JSON text and then mapped onto UnitBaseJson.
              UnitBaseJson test = LitJson.JsonMapper.ToObject<UnitBaseJson> (json [i].ToJson ());
              // Dictionary.Add throws on a repeated UnitBaseIndex. The catch below logs the error
              // and ends the loop, and rows added before that point stay in the dictionary.
              _UnitBaseDictionary.Add (test.UnitBaseIndex, test);
            }
          } catch (System.Exception exc)
          {
            Debug.LogError ("UnitBase Exception caught: " + exc.Message);
          }
         }

    }

    /// <summary>
    /// Returns null when no row has the given index, so callers must check for null.
    /// </summary>
    public UnitBaseJson FindIndex(int INDEX)
    {
		if (_UnitBaseDictionary.ContainsKey(INDEX))
		{
			return _UnitBaseDictionary[INDEX];
		} 

		return null;
    }
	
  }
}
