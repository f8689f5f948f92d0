/*
 * Shared base for effects that put attribute units on several enemy units. Subclasses add and
 * record units in Start and then call this Start, which completes the task at once. The effect
 * itself lasts until Destroy runs DestroyProcess to release the units.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO.SmallTask
{
    public class NonplayerUnitsPropertyTask : Task
    {
        protected Unit _unit = null;
        protected float _value = 0.0f;
        protected List<Unit> _enemyList = null;
        protected List<AttributeUnit> _listattributeUnit = new List<AttributeUnit>();


        public NonplayerUnitsPropertyTask(Unit unit, float value, List<Unit> enemyList)
        {
            _unit = unit;
            _value = value;
            _enemyList = enemyList;
            // Release is tied to Destroy rather than to completion, so completing alone leaves the
            // values applied.
            _destroyAction = DestroyProcess;
        }

        public override void Start()
        {
            _state = EState.Complete;
        }

        protected void DestroyProcess()
        {
            for (int i = 0, n = _listattributeUnit.Count; i < n; ++i)
            {
                if (_listattributeUnit[i] != null)
                {
                    _listattributeUnit[i].Release();
                }
            }
            _listattributeUnit.Clear();
            // After this the list is null, so no further units can be recorded.
            _listattributeUnit = null;
        }
    }
}
