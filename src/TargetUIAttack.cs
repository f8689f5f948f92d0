/*
 * Reads a Unit component from each GameObject in the given list and finishes in the same frame.
 */
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO GamePlay")]
    public class TargetUIAttack : ActionTask
    {
        public BBParameter<List<GameObject>> _listObject;

        protected override void OnExecute()
        {
            for (int i = 0, cnt = _listObject.value.Count; i < cnt; ++i)
            {
                var unit = _listObject.value[i].GetComponent<Unit>();
                if (unit != null)
                {
                }
            }
            EndAction();
        }
    }
}
