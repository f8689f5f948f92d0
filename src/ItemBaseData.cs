/*
 * Plain holder for one item row: public fields only, with no logic or validation, so its values
 * are whatever the code that fills it sets.
 */
namespace TELRATO
{
    public class ItemBaseData
    {
        public int ItemBaseIndex;
        public int ItemType;
        public int ItemEffect;
        public int ItemEffectValue;
        public int ItemNameStringIndex;
        public int ItemDesStringIndex;
        public string Effect;
        public string Sound;
        public int FE_Icon;
        public int InGame_Icon;
    }
}
