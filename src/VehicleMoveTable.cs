using UnityEngine;

using System;
using System.Collections.Generic;

using LitJson;

#if(UNITY_METRO || UNITY_WSA_8_1 || UNITY_WSA_10_0) && !UNITY_EDITOR
#endif

namespace TELRATO
{
	public class VehicleMoveElem
	{
		public int VehicleMoveIndex = 0;
		public float ForwardMaxSpeed = 0.0f;
		public float ForwardMinSpeed = 0.0f;
		public float ForwardAcceleration = 0.0f;
		public float ForwardDeAcceleration = 0.0f;
		public float BackwardMaxSpeed = 0.0f;
		public float BackwardAcceleration = 0.0f;
		public float YawMaxAngularSpeed = 0.0f;
		public float YawAngularAcceleration = 0.0f;
		public float PitchMaxAngularSpeed = 0.0f;
		public float PitchAngularAcceleration = 0.0f;
		public float HorizontalMoveMaxSpeed = 0.0f;
		public float HorizontalMoveAcceleration = 0.0f;
		public float HorizontalMoveDeAcceleration = 0.0f;
		public float VerticalMoveMaxSpeed = 0.0f;
		public float VerticalMoveAcceleration = 0.0f;
		public float VerticalMoveDeAcceleration = 0.0f;
		public float PitchUpMaxDegree = 0.0f;
		public float PitchDownMaxDegree = 0.0f;
		public float HorizontalDodgeMaxSpeed = 0.0f;
		public float HorizontalDodgeAcceleration = 0.0f;
		public float HorizontalDodgeDeAcceleration = 0.0f;
	}

	public class VehicleTableMgr
	{
		private Dictionary<int, VehicleMoveElem> _VehicleDictionary = new Dictionary<int, VehicleMoveElem>();

	    public VehicleTableMgr ()
        {}

        public void CreateDictionary (string fileName)
		{
            LoadJson(fileName);
		}
   
		private void LoadJson (string fileName)
		{	
            var getTableText = Singleton<ResourceManager>.instance.LoadResource<TextAsset> (fileName, false, true);
      
			if (getTableText != null)
			{
                try
                {
                    JsonData load_data = JsonMapper.ToObject(getTableText.text);

                    for (int a = 0; a < load_data.Count; ++a)
                    {
                        VehicleMoveElem getJsonData = JsonMapper.ToObject<VehicleMoveElem>(load_data[a].ToJson());

                        _VehicleDictionary.Add(getJsonData.VehicleMoveIndex, getJsonData);
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError("VehicleMove Exception caught: " + e.Message);
                }
            }
        }

		public VehicleMoveElem FindIndex (int index)
		{
            if ( _VehicleDictionary.ContainsKey(index) == false )
                return null;

            return _VehicleDictionary[index];
        }
	}
}
