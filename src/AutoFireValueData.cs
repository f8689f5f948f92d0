/*
 * Holds one auto-fire settings row as raw integer properties, with a parameterless constructor and
 * no logic of its own.
 */
using UnityEngine;
using LitJson;
namespace TELRATO
{
    public class AutoFireValueData
    {
        public AutoFireValueData() { }
        public int AutoFireValueIndex { get; set; }
        public int AutoFireRangeDegree { get; set; }
        public int AutoFireRangeRadius { get; set; }
        public int AutoFireRangeExRadius { get; set; }
        public int AutoFireTargetOrder { get; set; }
        public int AutoFireTargetCountLimit { get; set; }
    }
}
