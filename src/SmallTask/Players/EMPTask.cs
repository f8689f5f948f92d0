/*
 * Applies an EMP hit to the receiving unit. Start acts only on a non-player receiver whose unit
 * type appears in the affected list. By effect type it then stuns the receiver, damages its
 * shield, or does both, and completes at once. Stunning adds separate attack and movement stun
 * tasks to the receiver, each lasting the EMP time.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO.SmallTask.Players
{
    public class EMPTask : Task
    {
        protected float _empTime = 0.0f;
        protected float _elapsedTime = 0.0f;
        protected float _shieldAttackPower = 0.0f;
        protected List<int> AffectUnitTypeList { get; set; }
        protected int _empType = 0;

        public EMPTask(float empTime, int empType, float empDamagePower, List<int> affectUnitTypeList)
        {
            _empTime = empTime;
            _empType = empType;
            _shieldAttackPower = empDamagePower;
            AffectUnitTypeList = affectUnitTypeList;
        }

        public override void Start()
        {
            // _receiver comes from SetData, which must run before Start.
            if (_receiver.controlType == EUnitControlType.eNonPlayerControl )
            {
                bool IsAvailable = false;

                for( int i = 0; i < AffectUnitTypeList.Count; ++i)
                {
                    if( AffectUnitTypeList[i] == (int)_receiver.UnitType)
                    {
                        IsAvailable = true;
                        break;
                    }
                }

                // Effect types other than 1, 2 and 3 do nothing.
                if(IsAvailable)
                {
                    switch( _empType )
                    {
                        case 1:
                            Stun();
                            break;
                        case 2:
                            AttackShieldDamage();
                            break;
                        // Type 3 damages the shield first and then stuns.
                        case 3:
                            AttackShieldDamage();
                            Stun();
                            break;
                    }
                }

                
            }

            _state = EState.Complete;
        }

        /// <summary>
        /// Task 클론
        /// </summary>
        /// <returns></returns>
        public override Task Clone()
        {
            // The clone shares the same affected-type list object rather than copying it.
            return new EMPTask(_empTime, _empType , _shieldAttackPower, AffectUnitTypeList);
        }

        protected void AttackShieldDamage()
        {
            // Units without a shield take no shield damage, and ShieldDamage also gets the EMP
            // time.
            if ( _receiver._UnitShield != null)
            {
                NonPlayerUnit npcUnit = (NonPlayerUnit)_receiver;
                npcUnit.ShieldDamage(_shieldAttackPower, _empTime);
            }
        }

        protected void Stun()
        {
            // Both stun tasks use the EMP time, so attack and movement recover together.
            _receiver.AddTask( new NonPlayerAttackStun((NonPlayerUnit)_receiver, _empTime));
            _receiver.AddTask( new NonPlayerMovementStun((NonPlayerUnit)_receiver, _empTime));
        }

    }
}
