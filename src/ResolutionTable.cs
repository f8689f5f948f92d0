/*
 * Loads device-resolution rows from the fixed asset "table_ResolutionTable" into a list and looks
 * them up by index. Each JSON element is mapped onto ResolutionJson, whose field names start with
 * capitals. Its values are then copied into the lower-case fields of ResolutionData. GetData does
 * a linear search. GetAllTable and GetDataCount expose the list as loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

namespace TELRATO
{
    // 해상도 변경 테이블입니다.
    public class ResolutionTable
    {
        // 기준정보 리스트.
        List<ResolutionData> _table = new List<ResolutionData>();

        public ResolutionTable() { }

        // 원하는 데이터를 얻어옵니다.
        public ResolutionData GetData(int index)
        {
            // Linear scan, so the first row with a matching index wins. An unknown index returns
            // null.
            for( int i=0; i<_table.Count; ++i )
            {
                if( _table[i].index == index )
                {
                    return _table[i];
                }
            }
            return null;
        }

		public List<ResolutionData> GetAllTable()
		{
			// Returns the live list rather than a copy, so a caller that adds or removes entries
			// changes what GetData finds.
			return _table;
		}

		public int GetDataCount()
		{
			return _table.Count;
		}

        // json개채를 만듭니다.
        public void LoadJson()
        {
            // 파일을 로드합니다.
			TextAsset fileAsset = ResourceManager.instance.LoadResource<TextAsset>("table_ResolutionTable");

			if( fileAsset != null )
			{
				try
				{
					// A parse or mapping error is caught below. Rows added before the failure stay
					// in the list.
					JsonData fileJsonData = JsonMapper.ToObject( fileAsset.text );
				
					for( int i = 0; i < fileJsonData.Count; i++ )
					{
						ResolutionJson loadData = JsonMapper.ToObject<ResolutionJson> ( fileJsonData[i].ToJson() );

						// 테이블데이터를 만듭니다.
						ResolutionData addData = new ResolutionData();
						addData.index = loadData.index;
                        addData.deviceResolutionMin = loadData.DeviceResolutionMin;
                        addData.deviceResolutionMax = loadData.DeviceResolutionMax;
                        addData.modifiedResolution = loadData.ModifiedResolution;

                        // The list allows repeated index values. Only the first of them is
                        // reachable through GetData.
                        _table.Add( addData );
                        
					}
                }
                catch (System.Exception e)
                {
                    // ToString() here yields the class's type name unless it is overridden, so the
                    // log names the table.
                    Debug.LogError(ToString() + "Exception caught: " + e.Message);
                }
            }
        }

        // Ensure Table
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public void CheckEnsure()
        {
            
        }
    }

	public class ResolutionData
	{
		public int index;
        public int deviceResolutionMin;
        public int deviceResolutionMax;
        public int modifiedResolution;
	}

	public class ResolutionJson
	{
		public int index;
        public int DeviceResolutionMin;
        public int DeviceResolutionMax;
        public int ModifiedResolution;
	}
}
