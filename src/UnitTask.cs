/*
 * Pairs a Unit with a list of SmallTask.Task entries and has no behaviour of its own.
 */
namespace TELRATO
{
    using System.Collections.Generic;

    public class UnitTask
    {
        public Unit _unit;
        public List<SmallTask.Task> _listTask;
    }
}
