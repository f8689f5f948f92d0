/*
 * Extends ItemInfo with a DateTime recording when an item was logged.
 */
using System;
using UnityEngine;

namespace TELRATO
{
    public class ItemLog : ItemInfo
    {
        public DateTime time;
    }
}
