/*
 * Two shapes of one unit brightness effect row. The JSON form holds the stored integers, and the
 * data form holds them after UnitBrightnessEffectTable converts them to floats and a bool.
 */
using UnityEngine;


namespace TELRATO
{
  public class UnitBrightnessEffectJson
  {
        public int BrightnessId { get; set; }
        public int DeathBrightness { get; set; }
        public int BaseTime { get; set; }
        public int DeleteYn { get; set; }
	}

  public class UnitBrightnessEffectData 
  {
	public int BrightnessId { get; set; }
	public float DeathBrightness { get; set; }
	public float BaseTime { get; set; }
	public bool DeleteYn { get; set; }
	}

}
