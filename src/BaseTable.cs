/*
 * Generic base for tables of TData rows keyed by int. The constructor stores a resource path.
 * LoadJson loads that resource through ResourceManager and parses its text with LitJson, and
 * GetEnumerator exposes the dictionary's entries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace TELRATO
{
  public class BaseTable<TJson, TData>
  {
    protected string			_filePath;
    /// <summary>
    /// Rows by integer key. It starts empty and is created with the object, so enumeration works
    /// even if nothing was loaded.
    /// </summary>
    protected Dictionary<int, TData>			_dicTable = new Dictionary<int, TData>();

    public BaseTable(string filePath)
    {
      _filePath	= filePath;
    }
    public void LoadJson()
    {
      TextAsset textAsset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>( _filePath.ToString(), true);

      if (textAsset)
      {
        LitJson.JsonData	json = LitJson.JsonMapper.ToObject(textAsset.text);

        try{
          for (int i = 0, count = json.Count; i < count; i++)
          {
          }
        }
        catch (System.Exception exc)
        {
          Debug.LogError("SkillEffectBomb Exception caught: " + exc.Message);
        }
      }
    }

    /// <summary>
    /// A public GetEnumerator lets foreach run over a table directly, yielding KeyValuePair&lt;int,
    /// TData&gt; entries.
    /// </summary>
    public Dictionary<int, TData>.Enumerator GetEnumerator()
    {
      return _dicTable.GetEnumerator();
    }
  }
}
