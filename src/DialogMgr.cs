/*
 * Defines a dialog row and a table type for it; DialogMgr adds nothing, so all storage and lookup
 * come from MultiMapTable.
 */
using UnityEngine;

namespace TELRATO
{
    public class DialogElem
    {
        public int DialogIndex;
        public int DialogGroupIndex;
        public int Order;
        public int PortraitIndex;
        public int NameIndex;
        public int CaptionIndex;
        public int PlayTime;
        public string Sound;
    }

    public class DialogMgr : MultiMapTable<DialogElem>
    {
    }
}
