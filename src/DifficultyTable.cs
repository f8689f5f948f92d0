/*
 * Reads difficulty rows from a JSON array and serves them by difficulty index. DifficultyJson
 * mirrors a raw row, and LoadJson copies each into a DifficultyData, turning the whole-percent
 * fortify ratios into fractions. DifficultyInfo and CampaignManager read the resulting rows
 * through GetDifficultyData.
 */
using LitJson;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TELRATO
{
  // DifficultyInfo에서 필요한 Json의 형식
  // 참고 : DifficultyTable.cs
  public class DifficultyJson
  {
    public int DifficultyIndex { get; set; }
    public string Name { get; set; }
    public int TitleCaptionIndex { get; set; }
    public int DescCaptionIndex { get; set; }
    public int HpFortifyRatio { get; set; }
    public int AtkPowerFortifyRatio { get; set; }
    public int ArmorFortifyRatio { get; set; }
    public int ShieldFortifyRatio { get; set; }
    public int ItemDifficulty { get; set; }
  }

  /// <summary>
  /// Converted row; the four fortify ratios hold fractions, not percents.
  /// </summary>
  public class DifficultyData
  {
    public int _iDifficultyIndex { get; set; }

    public string _strName { get; set; }
    public int _iTitleCaptionIndex { get; set; }
    public int _iDescCaptionIndex { get; set; }
    public float _fHpFortifyRatio { get; set; }
    public float _fAtkPowerFortifyRatio { get; set; }
    public float _fArmorFortifyRatio { get; set; }
    public float _fShieldortifyRatio { get; set; }
    public int _iItemDifficulty { get; set; }

    public DifficultyData() { }
  }

  // DifficultyStat.json
  public class DifficultyTable
  {
    private List<DifficultyData> _listDifficultyData = new List<DifficultyData>();

    public DifficultyTable()
    {
    }

    /// <summary>
    /// Every parsed row is appended, so loading twice keeps duplicates. An exception is logged and
    /// ends the loop with the earlier rows kept.
    /// </summary>
    public void LoadJson(string strFileName)
    {
      TextAsset jsonData = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(strFileName);

      if (null != jsonData)
      {
        try
        {
          JsonData baseJson = JsonMapper.ToObject(jsonData.text);

          for (int i = 0; i < baseJson.Count; i++)
          {
            DifficultyJson difficultyJson =
              JsonMapper.ToObject<DifficultyJson>(baseJson[i].ToJson());

            DifficultyData data = new DifficultyData();
            data._iDifficultyIndex = difficultyJson.DifficultyIndex;
            data._iItemDifficulty = difficultyJson.ItemDifficulty;
            data._strName = difficultyJson.Name;
            data._iTitleCaptionIndex = difficultyJson.TitleCaptionIndex;
            data._iDescCaptionIndex = difficultyJson.DescCaptionIndex;
            // Percent to fraction: a stored 150 becomes 1.5, and 100 becomes 1.0.
            data._fHpFortifyRatio = difficultyJson.HpFortifyRatio * 0.01f;
            data._fAtkPowerFortifyRatio = difficultyJson.AtkPowerFortifyRatio * 0.01f;
            data._fArmorFortifyRatio = difficultyJson.ArmorFortifyRatio * 0.01f;
            data._fShieldortifyRatio = difficultyJson.ShieldFortifyRatio * 0.01f;

            _listDifficultyData.Add(data);
          }
        }
        catch (System.Exception e)
        {
          Debug.LogError("StageAwardManager Exception caught: " + e.Message);
        }
      }
    }

    /// <summary>
    /// Returns the first row with the index, or null when none matches.
    /// </summary>
    public DifficultyData GetDifficultyData( int iDifficultyIndex )
    {
      DifficultyData data = null;
      List<DifficultyData> tmp =
        _listDifficultyData.Where(x => x._iDifficultyIndex == iDifficultyIndex)
        .ToList();

      if ( tmp.Count > 0 )
      {
        data = tmp[0];
      }

      return data;
    }

    /// <summary>
    /// Returns a new list, so adding or removing entries leaves the table unchanged, though the
    /// rows themselves are shared.
    /// </summary>
    public List<DifficultyData> GetDifficultyData()
    {
      return _listDifficultyData.ToList();
    }
  }
}
