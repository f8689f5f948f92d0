/*
 * Loads combat experience rows from the table_CombatExp JSON array into a dictionary keyed by
 * CombatExpIndex, which GetData looks up.
 */
using System;
using System.Collections.Generic;

using LitJson;
using UnityEngine;

namespace TELRATO
{
  public class CombatExpData
  {
    public int CombatExpIndex;
    public int BaseExpValue;
    public int CompletePoint;
    public int FailPoint;
  }

  public class CombatExpTable
  {
    private Dictionary<int, CombatExpData> _dicCombatExp =
      new Dictionary<int, CombatExpData>();

    public CombatExpTable()
    {
    }

    /// <summary>
    /// A parse error or duplicate index is logged and stops the loop, keeping the rows added so
    /// far; a missing asset leaves the table empty.
    /// </summary>
    public void CreateTable()
    {
      TextAsset jsonData = Singleton<ResourceManager>.instance.LoadResource<TextAsset>("table_CombatExp");

      if (null != jsonData)
      {
        try
        {
          JsonData baseJson = JsonMapper.ToObject(jsonData.text);

          for (int i = 0; i < baseJson.Count; i++)
          {
            CombatExpData combatExpData =
              JsonMapper.ToObject<CombatExpData>(baseJson[i].ToJson());

            _dicCombatExp.Add(combatExpData.CombatExpIndex, combatExpData);
          }
        }
        catch (System.Exception e)
        {
          Debug.LogError("CombatExpTable Exception caught: " + e.Message);
        }
      }
    }

    /// <summary>
    /// Returns null for an unknown index.
    /// </summary>
    public CombatExpData GetData(int index)
    {
      CombatExpData combatExpData = null;

      if(_dicCombatExp.ContainsKey(index))
      {
        combatExpData = _dicCombatExp[index];


      }

      return combatExpData;
    }
  }
}
