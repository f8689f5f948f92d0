// Stand-in for ParadoxNotion's comparison helpers (ParadoxNotion, part of NodeCanvas): CompareMethod and OperationTools.
namespace ParadoxNotion
{
    public enum CompareMethod
    {
        EqualTo,
        GreaterThan,
        LessThan,
        GreaterOrEqualTo,
        LessOrEqualTo
    }

    public static class OperationTools
    {
        public static string GetCompareString(CompareMethod cm)
        {
            switch (cm)
            {
                case CompareMethod.GreaterThan: return " > ";
                case CompareMethod.LessThan: return " < ";
                case CompareMethod.GreaterOrEqualTo: return " >= ";
                case CompareMethod.LessOrEqualTo: return " <= ";
                default: return " == ";
            }
        }

        /// Equality holds within floatingPointMargin; the other comparisons are strict on the values.
        public static bool Compare(float a, float b, CompareMethod cm, float floatingPointMargin)
        {
            switch (cm)
            {
                case CompareMethod.GreaterThan: return a > b;
                case CompareMethod.LessThan: return a < b;
                case CompareMethod.GreaterOrEqualTo: return a >= b;
                case CompareMethod.LessOrEqualTo: return a <= b;
                default: return System.Math.Abs(a - b) <= floatingPointMargin;
            }
        }
    }
}
