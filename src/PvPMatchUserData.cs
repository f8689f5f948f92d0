/*
 * Holds a PvP player's name and four unit indexes.
 */
namespace TELRATO
{
    public class PvPMatchUserData
    {
        public string _strUserName = string.Empty;
        public int[] _aiUnitIndex = new int[4];
    }
}
