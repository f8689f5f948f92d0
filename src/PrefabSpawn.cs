/*
 * Spawns units in timed waves at a set of points. OnExecute resets the wave counter and timer and
 * gathers the spawn points. OnUpdate adds frame time until it passes the current wave's entry in
 * _listTime. It then hands the whole setup plus the wave index to CampaignManager.SpawnPrefabUnit
 * and moves to the next wave. The task ends on the first frame after the last wave.
 */
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO GamePlay")]
    public class PrefabSpawn : ActionTask
    {
        public BBParameter<GameObject> _parentObj;

        public BBParameter<GameObject> _prefab;

        public BBParameter<GameObject> _positionObject;

        /// <summary>
        /// One entry per wave; its length sets the number of waves, and _listTime must have at
        /// least as many entries.
        /// </summary>
        public BBParameter<List<int>> _listCount;

        /// <summary>
        /// Wait before each wave, measured from the previous wave because the timer restarts at 0.
        /// </summary>
        public BBParameter<List<float>> _listTime;

        public BBParameter<List<string>> _listUnitTag;

        public BBParameter<float> _delay = 0.2f; // 스폰되는 딜레이 타임 0.2초
        public BBParameter<List<string>> _listDetectingShareTag;

        // Ai 초기 세팅값
        public BBParameter<PatrolPointAttribution> _patrolGroup;
        public BBParameter<EAIMoveType> _patrolType;
        public BBParameter<PatrolPointAttribution> _movePathGroup;
        public BBParameter<EAIMoveType> _moveType;
        public BBParameter<PatrolPointAttribution> _ForcedMovePath;
        public BBParameter<EForcedMoveEventType> _ForcedType;

        /// <summary>
        /// Index of the next wave to spawn.
        /// </summary>
        int _iIndex = 0;

        /// <summary>
        /// Time since the previous wave, or since the start for wave 0.
        /// </summary>
        float _fTime = 0;

        List<Transform> _listTransform = new List<Transform>();

        protected override void OnExecute()
        {
            _iIndex = 0;
            _fTime = 0;
            // A new list rather than Clear, so a list passed to SpawnPrefabUnit on an earlier run
            // is left unchanged.
            _listTransform = new List<Transform>();
            
            // With no children, the position object itself is the only spawn point; otherwise each
            // direct child is one and the parent is not.
            int nCnt = _positionObject.value.transform.childCount;

            if(nCnt == 0)
            {
                // _listTransform starts empty on each run, so the points are added once per run.
                _listTransform.Add(_positionObject.value.transform);
            }
            else
            {
                for( int i = 0; i < nCnt; ++i )
                {
                    Transform trsObj = _positionObject.value.transform.GetChild(i);
                    _listTransform.Add( trsObj );
                }
            }
        }

        protected override void OnUpdate()
        {
            if (_iIndex < _listCount.value.Count)
            {
                _fTime += Time.deltaTime;
                // The test is strictly greater, and the timer restarts at 0, so any overshoot is
                // dropped. Example: _listTime [1, 2] spawns wave 0 just after 1 s and wave 1 just
                // over 2 s later.
                if(_fTime > _listTime.value[_iIndex])
                {
                    _fTime = 0;
                    CampaignManager.instance.SpawnPrefabUnit(	_listCount.value, 
                                                                _iIndex, 
                                                                _prefab.value, 
                                                                _listTransform,
                                                                _listUnitTag.value, 
                                                                _patrolGroup.value, 
                                                                _patrolType.value,
                                                                _delay.value,
                                                                _listDetectingShareTag.value,
                                                                _movePathGroup.value,
                                                                _moveType.value,
                                                                _ForcedMovePath.value,
                                                                _ForcedType.value);
                    _iIndex++;
                }
            }
            else
            {
                // Reached on the frame after the last wave spawns.
                EndAction();
            }
        }
    }
}
