namespace TELRATO
{
    /// <summary>
    /// 일반 아이템 인벤토리 클래스.
    /// </summary>
    public class CommonPocket : Pocket
    {
        public CommonPocket()
        {
            _ePocketType = EPocketType.Common;
        }

        /// <summary>
        /// This overload leaves _ePocketType at its default value; only the empty constructor sets
        /// Common.
        /// </summary>
        public CommonPocket(int iSize)
        {
            InitSize(iSize);
        }
    }
}
