/*
 * Loads one set of PVP AI tuning constants from the first element of the "table_PVPAIConstance"
 * JSON array and hands the same instance to every GetData caller.
 */
using System;
using UnityEngine;
using LitJson;

namespace TELRATO
{
    public class PVPAIConstance
    {
        public float PredictFireAccuracy;
        public float AmmoReductionPenalty;
        public float ShortRangeWeaponProperDistanceConstantA;
        public float ShortRangeWeaponProperDistanceConstantB;
        public float ShortRangeWeaponProperDistanceConstantC;

        public PVPAIConstance()
        {
        }
    }

    public class PVPAIConstanceTable
    {
        /// <summary>
        /// Starts as a zero-filled instance, so GetData returns zeros rather than null until
        /// LoadJson succeeds.
        /// </summary>
        private PVPAIConstance _Constance = new PVPAIConstance();

        public PVPAIConstanceTable()
        {
        }

        public void LoadJson()
        {
            TextAsset LToast	= Singleton<ResourceManager>.instance.LoadResource<TextAsset>("table_PVPAIConstance", false, true);
			if(LToast != null)
			{
				try
				{
					JsonData jdObject	= JsonMapper.ToObject(LToast.text);

					// Only element 0 of the array is read; any further elements are ignored.
					_Constance = JsonMapper.ToObject<PVPAIConstance>(jdObject[0].ToJson());
					// All five stored values are scaled down by a thousand, e.g. 850 becomes 0.85.
					_Constance.PredictFireAccuracy *= 0.001f;
					_Constance.AmmoReductionPenalty *= 0.001f;
					_Constance.ShortRangeWeaponProperDistanceConstantA *= 0.001f;
					_Constance.ShortRangeWeaponProperDistanceConstantB *= 0.001f;
					_Constance.ShortRangeWeaponProperDistanceConstantC *= 0.001f;
				}
				catch(Exception exception)
				{
					Debug.LogError("PlayerUnitTable Exception caught: " + exception.Message);
				}
			}
        }

        public PVPAIConstance GetData()
        {
            return _Constance;
        }
    }
}
