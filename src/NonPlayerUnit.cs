/*
 * Runs a unit that follows table data and AI rather than the player. Initialize copies its stats
 * from the non-player unit table row for UnitIndex and raises HP and armor by the campaign
 * difficulty ratios. Start attaches a damage-flash tweener and loads an optional self-destruct
 * bomb. Incoming hits go through Damage, which can shrink them for boss parts, break shields on
 * EMP ammo, or drop them for squad-linked units before the base class applies them. Setting hp on
 * a child part passes a share of the parent's max HP to the parent as damage and advances a state
 * color. On death, DeathEvent plays a sound, rolls item drops, and then either hands off to the AI
 * agent or destroys the entity directly.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO
{
	// 적 컨트롤 유닛.
    public class NonPlayerUnit : Unit
    {
		/// <summary>
		/// The bar and indicator lengths below are copied from the table row in Initialize, and a
		/// positive SpBarLength also turns on isDisplaySpBar.
		/// </summary>
		[ShowOnly]
		[Header("[NonPlyaerUnit]")]
		public int HpBarLength;
		[ShowOnly]
		public int SpBarLength;
		[ShowOnly]
		public int UnitIndicatorLength;
		[ShowOnly]
		public int DetectionResistance;
		
		[HideInInspector]
		public EUnitIndicator UnitIndicator; 
		
		[ShowOnly]
		public int DestructionDamageIndex;

		/// <summary>
		/// When set, DestroyEntity triggers the large-unit-destroyed vibration.
		/// </summary>
		public bool IsDestoryVibrate;

		public int DestoryCameraEffectIndex;

		public float DestoryCameraEffectRange;

		// 유닛 드랍금지 - 유닛이 죽은 경우 SP아이템을 떨구지 않는다.
		public bool NoDrop;

		[ShowOnly]
		public bool IsDisplayRaderDot;

		bool _isDisplayBoss;
		public bool isDisplayBoss
		{
			get{ return _isDisplayBoss; }
		}

		bool _isDisplaySpBar;
		public bool isDisplaySpBar
		{
			get { return _isDisplaySpBar; }
		}

        // SuicideChecker.
        WeaponBaseData _suicideBomb;

        public NonPlayerUnitData unitTable
        {
            get { return _unitTable; }
        }
        /// <summary>
        /// Null when the table has no row for UnitIndex, in which case the unit keeps the 1000 HP
        /// default and the table-driven members keep their earlier values.
        /// </summary>
        NonPlayerUnitData _unitTable;

		/// <summary>
		/// Looked up on this GameObject in Initialize; a non-null value makes Damage and
		/// ModifyDamageStep apply the boss-part rules.
		/// </summary>
		BossTankProperties _bossTankProperties;
		public BossTankProperties bossTankProperties { get { return _bossTankProperties; } }

		float _fElapsedTime_DamageFX = 0f;
		/// <summary>
		/// The EMP hit effect is created once by ShieldDamage and then kept; while it is non-null,
		/// no new effect is loaded.
		/// </summary>
		GameObject _goDamageFX = null;
		
		public ParticleController _StateFX = null;

		FloatValueTweener _floatValueTweener;

		/// <summary>
		/// Counts the times this part was set to zero HP or less, and ModifyStateFX maps that count
		/// to a color.
		/// </summary>
		int _damageStep = 0;

		/// <summary>
		/// Created lazily in ModifyDamageStep; UpdateTimer lifts the parent's invincibility when it
		/// runs out.
		/// </summary>
		StopWatchTimer _timerInvincible;


		public override void Initialize ()
		{
			// These defaults stay in place only when no table row exists for UnitIndex.
			_iMaxHP = 1000;
			_iHP = 1000;

			_unitTable = TableManager.instance.nonPlayerUnitTableMgr.GetData( UnitIndex );
			if( _unitTable != null )
			{
				_iMaxHP = _unitTable.HP;
				_iHP = _unitTable.HP;
				_team = _unitTable.Faction;
				VehicleMoveIndex = _unitTable.VehicleMoveIndex;
				ArmorPower = _unitTable.ArmorPower;
				_armorPower = _unitTable.ArmorPower;
				ShieldIndex = _unitTable.ShieldIndex;

				IsAimAssistTarget = _unitTable.isAimAssistTarget == 0 ? false : true;
				IsAutoTargetable  = _unitTable.isAutoTargetable  == 0 ? false : true;
				IsDisplayRaderDot = _unitTable.isDisplayRadarDot == 0 ? false : true;
				
				_isDisplaySpBar = _unitTable.SpBarLength > 0 ? true : false;

				//Difficulty에 따른 HP,ARMOR 증가계산
				if (CampaignManager.instance != null && CampaignManager.instance._difficultyData != null)
				{
                    // Each bonus is floored separately. For example, HP 1000 with ratio 0.25 gives
                    // 250, so max HP becomes 1250; armor 45 with ratio 0.1 gives FloorToInt(4.5) =
                    // 4, so armor becomes 49.
                    int fortifyHp = Mathf.FloorToInt(_unitTable.HP * CampaignManager.instance._difficultyData._fHpFortifyRatio);
                    int fortifyArmorPower = Mathf.FloorToInt(_unitTable.ArmorPower * CampaignManager.instance._difficultyData._fArmorFortifyRatio);

					_iMaxHP = _unitTable.HP + fortifyHp;
					_iHP    = _unitTable.HP + fortifyHp;
					_armorPower = _unitTable.ArmorPower + fortifyArmorPower;
				}

				//Shield
				if( TableManager.instance.shieldBaseTable.IsExist( _unitTable.ShieldIndex ) )
				{
					_UnitShield = new UnitShield( _unitTable.ShieldIndex, this );
					_UnitShield.Initialize();
				}
				
				HpBarLength           = _unitTable.HpBarLength;
				SpBarLength           = _unitTable.SpBarLength;
				UnitIndicatorLength   = _unitTable.UnitIndicatorLength;
				DestructionDamageIndex = _unitTable.DestructionDamageIndex;
                UnitType = (EUnitType)_unitTable.UnitType;
			}

            // Pushes the final HP through the hp setter and the final armor into ArmorPower,
            // whether or not a table row was found.
            this.HP           = _iHP;
            ArmorPower        = _armorPower;

			//Controller
			_controlType = EUnitControlType.eNonPlayerControl;

			//Initialize-------------------------------------------------------------
			if( _animator == null )
			{
				// Looks for an Animator on this object first, then on its children.
				_animator = base.gameObject.GetComponent<Animator>();
				
				if( _animator == null )
				{
					_animator = base.gameObject.GetComponentInChildren<Animator>();
				}
			}

			_bossTankProperties = base.gameObject.GetComponent<BossTankProperties>();

			_userLOD = base.gameObject.GetComponent<UserLOD>();

			// Runs after all table values are applied, so the base class sees the final HP, team
			// and armor.
			base.Initialize();
		}

		protected override void Start ()
		{
			base.Start();
			
			// Reuses an existing tweener or adds one, bound to the "_Damage" name that Damage
			// later tweens on each hit.
			_floatValueTweener = base.GetComponent<FloatValueTweener>();
			if(_floatValueTweener == null)
			{
				_floatValueTweener = base.gameObject.AddComponent<FloatValueTweener>();
			}
			_floatValueTweener.Init( base.gameObject, "_Damage" );

			// Relies on DestructionDamageIndex having been set by Initialize.
			_suicideBomb = AIFactory.LoadDestructionBombTable( DestructionDamageIndex );

			if( _aiAgent == null )
			{
				_aiAgent = transform.GetComponentInChildren<AIAgent>();
			}
		}

        public override void DestroyEntity()
        {
			base.DestroyEntity();

            // A loaded bomb turns destruction into an explosion: a damage sphere is placed at the
            // unit's position on its team, with the bomb's ammo set and target group, and queued
            // on the processor.
            if (_suicideBomb != null)
            {
                DamageSphereChecker damageSphere = new DamageSphereChecker();
				AmmoData ammo = TableManager.instance.ammomanager.FindIndex(_suicideBomb._iAmmoSetIndex );

                damageSphere.Init(this.transform.position, this._team, this._suicideBomb, ammo, this._suicideBomb._iTargetManagerGroupIndex, 0, true, string.Empty, null);
                damageSphere.SetEmp(false); // 적 자폭 유닛은 안개를 걷지 않도록 만듬.
                DamageSphereProcessor.instance.AddDamageSphere(damageSphere);
            }
			
			HpBarLength = 0;

			if( IsDestoryVibrate == true)
				VibrationMgr.instance.Vibrate(System.Convert.ToInt32(Vibrations.EVibrationType.LargeUnitDestroyed));

        }
		
		public override void DestroyEntityBrightness()
		{		
			// Makes sure brightness is added only once per unit, because IsUseBright is set below
			// after a successful add.
			if( IsUseBright == true )
				return;
			
			// Chains two lookups: the death effect row for UnitIndex gives a BrightnessId, which
			// selects the brightness row. If either row is missing, nothing happens. The row's
			// DeleteYn becomes IsDelete.
			UnitDeathEffectElem DeathEffect = TableManager.instance.unitDeathEffect.FindIndex(this.UnitIndex);
			
			if( DeathEffect != null)
			{
				UnitBrightnessEffectData BrightnessData = TableManager.instance.unitBrightnessEffectTable.FindData(DeathEffect.BrightnessId);
				if( BrightnessData != null )
				{
					DestroyManager.instance.AddBrightness(this, BrightnessData.BaseTime, BrightnessData.DeathBrightness );
					this.IsUseBright = true;
					this.IsDelete = BrightnessData.DeleteYn;
				}
			}
		}

		public void CreateSPItem() 
		{
			// Drops are skipped when there is no table row, in Special stages, when NoDrop is set,
			// or when an active mission cylinder exists and the unit is outside it.
			if( unitTable == null )
				return;

			if( CampaignManager.instance.StageType == EStageType.Special)
				return;
			
			// 유닛 드랍금지 
			if( NoDrop == true )
				return;

			MissionAreaCylinder mac = MissionAreaCylinderManager.instance.GetActiveCylinder();
			if( mac != null )
			{
				if( !mac.IsInArea(transform.position, boundradius) )
				{
					return;
				}
			}


			List< int > listItemBaseIndex = new List<int>();

			// 아이템드랍
			List<int>  ItemBaseList    = unitTable.ItemBaseIndexList0; 
			if( CampaignManager.instance._difficultyData != null )
			{
				switch( CampaignManager.instance._difficultyData._iItemDifficulty % 10  ) 
				{
				case 1: ItemBaseList    = unitTable.ItemBaseIndexList0; break;
				case 2: ItemBaseList    = unitTable.ItemBaseIndexList1; break;
				case 3: ItemBaseList    = unitTable.ItemBaseIndexList2; break;
				case 4: ItemBaseList    = unitTable.ItemBaseIndexList3; break;
				case 5: ItemBaseList    = unitTable.ItemBaseIndexList4; break;
				case 6: ItemBaseList    = unitTable.ItemBaseIndexList5; break;
				}
			}
			
			// Each entry rolls on its own. Random.Range(0, 100) returns 0 to 99, so a probability
			// of 30 drops on 30 of 100 rolls, 0 never drops, and 100 or more always drops. Entries
			// with no matching probability are skipped.
			for( int i = 0, count = ItemBaseList.Count; i < count; ++i )
			{
				int iRand = Random.Range( 0, 100 );
				
				if( unitTable.DropProbabilityList.Count <= i )
				{
					continue;
				}
				
				if( iRand < unitTable.DropProbabilityList[i] )
				{	
					listItemBaseIndex.Add( ItemBaseList[i]);
				}
			}
			
			if( listItemBaseIndex.Count == 0 )
				return;
			
			// The drop height offset is clamped into the world's low and high height bounds before
			// use.
			float boundbasepos = _unitTable.DropBaseHeight;
			
			if( boundbasepos > GameManager.instance._heightBoundaryHigh )
				boundbasepos = GameManager.instance._heightBoundaryHigh;
			else if( boundbasepos < GameManager.instance._heightBoundaryLow )
				boundbasepos = GameManager.instance._heightBoundaryLow;
			
			// Only one random XZ offset is drawn per call, so every item from this death lands at
			// the same offset point.
			float fRandomX = Random.Range( -_unitTable.DropRadius, _unitTable.DropRadius );
			float fRandomZ = Random.Range( -_unitTable.DropRadius, _unitTable.DropRadius );
			
			for( int i = 0; i < listItemBaseIndex.Count; ++ i )
			{			
				ItemBaseData data = TableManager.instance.itemBaseTable.Find( listItemBaseIndex[i] );
				if( data == null )
				{
					Debug.LogError( "해당 인덱스를 가진 itembase 가 없습니다." + listItemBaseIndex[i] );
					continue;
				}
				
				int iItemEffect = data.ItemEffect;

				string strItemRes = string.Empty;
				// Only map items get a resource name, taken from their effect; other item types
				// keep an empty name.
				if( data.ItemType == (int)EItemType.MapItem )
				{
					strItemRes = ItemBaseTable.GetMapItemResource( (EMapItemEffect)iItemEffect );
				}

				Vector3 vPos = this.transform.position;
				
				GameObject itemObj = ResourceManager.instance.LoadResource< GameObject >( strItemRes, true, true );
				if( itemObj != null )
				{
					itemObj.transform.position = vPos;
					
					// The height is the unit's y plus the offset, with the offset added a second
					// time if the result is still below the low bound. It is then kept 10 units
					// inside both bounds. For example, with bounds 0 to 500, unit y 495 and offset
					// 20, the result is 515, which is clamped to 490.
					float yvalue = itemObj.transform.position.y + boundbasepos;
					if( yvalue < GameManager.instance._heightBoundaryLow )
							yvalue += boundbasepos;


					//월드보더를 넘어갈 경우 그 안으로
					if( yvalue > GameManager.instance._heightBoundaryHigh - 10.0f)
					{
						yvalue = GameManager.instance._heightBoundaryHigh - 10.0f;
					}
					else if(yvalue < GameManager.instance._heightBoundaryLow + 10.0f)
					{
						yvalue = GameManager.instance._heightBoundaryLow + 10.0f;
					}
									
					itemObj.transform.position = new Vector3(itemObj.transform.position.x + fRandomX,
					                                         yvalue,
					                                         itemObj.transform.position.z + fRandomZ);
					
					// Each dropped item carries its table index, type and effect, with a value of
					// 1.
					ItemElem itemElem = new ItemElem();
					itemElem.ItemIndex = data.ItemBaseIndex;
					itemElem.ItemType = (EItemType)data.ItemType;
					itemElem.effect = data.ItemEffect;
					itemElem.ItemValue = 1;
					itemObj.GetComponent< SpItemObject >()._ItemElem = itemElem;
				}
			}
		}

		void DamageFXProc()
		{
			_fElapsedTime_DamageFX += Time.deltaTime;
		}
		
        /// <summary>
        /// The order is base update, then the invincibility timer, then the train boundary sync.
        /// </summary>
        protected override void Update()
		{
			base.Update();

			UpdateTimer();

			UpdateBoundaryPosition();
		}
		
		void UpdateBoundaryPosition()
		{
			// Only trains follow BoundaryOffsetObject; copying its position each frame keeps
			// BoundWorldCenterPos on that object.
			if( UnitType != EUnitType.Train )
			{
				return;
			}
			
			if( BoundaryOffsetObject != null )
			{
				BoundWorldCenterPos = BoundaryOffsetObject.position;
			}
		}
		
		/// <summary>
		/// Forwards the alert only to the AI agent; weaponType is not used here.
		/// </summary>
		public override void TargetingAlert(Unit actor, EWeaponType weaponType)
		{
			if (_aiAgent != null)
			{
				_aiAgent.OnTargetingAlert(actor);
			}
		}
		
		void UpdateTimer()
		{
			if( _timerInvincible != null )
			{
				// Once the timer expires it is stopped and the parent's invincibility is lifted;
				// until then the parent stays invincible.
				if( _timerInvincible.IsTimedOut() )
				{
					_timerInvincible.Stop();
					
					if( ParentUnit != null )
					{
						ParentUnit.IsInvincible = false;
					}
				}
			}
		}

        public override bool Damage(UnitDamage unitDamage)
		{
			// For a boss part, damage from an attacker that IsPossibleDamage rejects is scaled by
			// DamageReduction; for example, 100 with 0.2 becomes 20. Accepted attackers deal full
			// damage.
			if( _bossTankProperties != null )
			{
				if( !_bossTankProperties.IsPossibleDamage( unitDamage._attackUnit ) )
				{
					unitDamage._fDamage *= _bossTankProperties.DamageReduction;
				}
			}

			// The flash is tweened on every hit, including hits that the squad check below
			// discards.
			if( GameManager.instance != null && _floatValueTweener != null )
			{
				_floatValueTweener.StartTween( GameManager.instance.DamageTween.Time, GameManager.instance.DamageTween.StartPower, GameManager.instance.DamageTween.EndPower );
			}

			AmmoData ammo = TableManager.instance.ammomanager.FindIndex(unitDamage._iAmmoSetIndex);
			
			// Any hit with EMP ammo breaks the shield outright, whatever the damage amount.
			if( _UnitShield != null && ammo != null)
			{				
				if( ammo._eEMPtype )
				{				
					_UnitShield.Broken();
				}
			}

			// The hit point is recorded for the AI before the squad check, so squad members still
			// learn where they were hit.
			if (_aiAgent != null)
			{
				_aiAgent.damageInfo.hitPoint = unitDamage._vPos;

				// 유닛이 연결되어 있고
				if (_aiAgent.LinkedUnit != null)
				{
					// 혈연이 끊기지 않은 상태라면
					if (_aiAgent.attachType == EAttachType.eSquad)
					{
						// aiAgent로 들어온 damage는 squad unit에 대한 것이므로
						// 데미지 적용은 하지 않는다.
						return true; 
					}
				}
			}

			return base.Damage(unitDamage);
		}

		/// <summary>
		/// Subtracts the shield attack power and floors the shield value at zero. This expects
		/// _UnitShield and a table row to exist, and the effect is spawned only while _goDamageFX
		/// is still null.
		/// </summary>
		public void ShieldDamage( float fShieldAttackPower, float fEffecPlayTime )
		{	
			_UnitShield._CurValue -= fShieldAttackPower;
			if( 0.0f > _UnitShield._CurValue )
				_UnitShield._CurValue = 0.0f;
			
			//NonPlayerUnit 에만 대미지 효과 출력
			if( null == _goDamageFX )
			{	
				_goDamageFX = ResourceManager.instance.LoadResource<GameObject>(_unitTable.EMPDamageFX, true, true);
			
				_goDamageFX.transform.SetParent( transform );
				_goDamageFX.transform.position = transform.position;
				
				ParticleController particles = _goDamageFX.GetComponent<ParticleController>();
				ParticleManager.instance.Add( particles );
				// The lifetime is set from the caller's play time before Init and Play run.
				particles.SetLifeTime( fEffecPlayTime );
				particles.Init( false );
				particles.Play();
				particles.SetLoop( false );
			}	
		}

		/// <summary>
		/// Called from the hp setter of a child part, with its parent's NonPlayerUnit; it acts only
		/// once this part's HP is zero or less.
		/// </summary>
		void ModifyDamageStep(NonPlayerUnit parentNonPlayerUnit)
		{	
			if( hp <= 0 ) 
			{
				// The default share of 0.3 never reaches the parent, because the parent is damaged
				// only when it has BossTankProperties.
				float DamagePercent = 0.3f;
				if( parentNonPlayerUnit.bossTankProperties != null )
				{
					DamagePercent = parentNonPlayerUnit.bossTankProperties.DamagePercent;
					
					GameObject go = ResourceManager.instance.LoadResource< GameObject >( parentNonPlayerUnit.bossTankProperties.ExplosionFX, true, true );
					
					if( null != go )
					{
						go.transform.position = this.transform.position;
						go.transform.rotation = this.transform.rotation;
						
						ParticleManager.instance.Add( go, false, false, true );
					}
				
					// The parent takes a share of its own max HP, credited to this part as the
					// attacker. For example, max 5000 with DamagePercent 0.2 deals 1000.
					float TotalDamage = ParentUnit.maxHP * DamagePercent;
					
					UnitDamage damage = new UnitDamage();
					
					damage._fDamage = TotalDamage;
					damage._vPos = ParentUnit.transform.position;
					damage._attackUnit = this;
					
					ParentUnit.Damage( damage );			
					
					// Uses the parent's HP after Damage has run when deciding on invincibility.
					int iRemainHp = ParentUnit.hp;
					if (iRemainHp > 0)
					{
						if (_timerInvincible == null)
						{
							_timerInvincible = new StopWatchTimer();
						}

						ParentUnit.IsInvincible = true;
						_timerInvincible.Start(parentNonPlayerUnit.bossTankProperties.InvincibleTime);
						// Setting hp back to max re-enters the setter, but with HP above zero that
						// nested call does nothing. The part revives for another round while the
						// parent is invincible for InvincibleTime.
						hp = maxHP;
					}
				}

				// The step advances on every zero-HP set, with or without boss properties.
				_damageStep++;

				ModifyStateFX();
			}
		}

		void ModifyStateFX()
		{
			if (_StateFX == null)
			{
				return;
			}

			if (!_StateFX.gameObject.activeSelf)
			{
				return;
			}
			
			// Steps 0, 1 and 2 color the effect green, yellow and red, and from step 3 on the
			// effect is hidden. A missing or inactive effect is left alone.
			switch (_damageStep)
			{
			case 0: _StateFX.StartColor(Color.green); break;
			case 1: _StateFX.StartColor(Color.yellow); break;
			case 2: _StateFX.StartColor(Color.red); break;
			default: _StateFX.gameObject.SetActive(false); break;
			}
		}

		public override int hp
		{
			get { return base.hp; }
			set
			{
				// The base value is stored first so that ModifyDamageStep sees the new HP; the
				// parent's NonPlayerUnit is found with GetComponent.
				base.hp = value;

				if (ParentUnit != null)
				{
					NonPlayerUnit parentUnit = ParentUnit.GetComponent<NonPlayerUnit>();
					if (parentUnit != null)
					{
						ModifyDamageStep( parentUnit );
					}
				}
			}
		}
		
		public override void DeathEvent()
		{
			if( _floatValueTweener != null )
			{
				_floatValueTweener.Release();
			}

			if( _unitTable != null )
			{
				SoundManager.instance.Play( _unitTable.DestructionSound, EAudioGroup.UnitState );
			}
			
			if (_StateFX != null)
			{
				_StateFX.gameObject.SetActive(false);
			}
			
			// Drops are rolled before either the AI path or the direct destruction path runs.
			CreateSPItem();

			// With an active AI agent, the unit is removed from its leader's child list and the
			// agent takes over death handling. Otherwise, the death effect and DestroyEntity run
			// here.
			if( _aiAgent != null && _aiAgent.isActiveAndEnabled )
			{
				if( _aiAgent.LinkedUnit != null )
				{
					_aiAgent.LinkedUnit.childUnitList.Remove( this );
					_aiAgent.LinkedUnit = null;
				}
				
				_aiAgent.OnDeath();
			}
			else
			{
				DisplayDeathEffect();
				DestroyEntity();
			}
		}

        public override bool SwitchingControlType()
        {
            return base.SwitchingControlType();
        }

		/// <summary>
		/// Marks the child's agent as a squad member, so while it stays linked, the child's Damage
		/// drops incoming hits.
		/// </summary>
		public override void MakeSquadUnit(Unit child)
		{
			child.agent.attachType = EAttachType.eSquad;
		}

		public override float TotalArmorPower
		{
			get
			{
				// Without a table row, _armorPower keeps whatever value it held before Initialize.
				if (unitTable == null)
				{
					return _armorPower;
				}

				// _armorPower was set by Initialize to table armor plus, in a campaign, the
				// difficulty bonus.
				return _armorPower;
			}
		}
		
		public override Vector3 GetVelocity()
		{
			// Velocity comes from the AI agent when there is one, otherwise from the base
			// calculation.
			if( _aiAgent != null )
			{
				return _aiAgent.Velocity;
			}
			
			return base.GetVelocity();
		}

		public override void DisplayDeathEffect()
		{
			// Trains spawn DestroyEffectPrefab at every transform under this one whose name starts
			// with "CargoTrain_0", matching each one's position and rotation.
			if( UnitType == EUnitType.Train )
			{
				List< Transform > listTransform = new List<Transform>();
				Utility.SearchAllForTransformByPrefix( listTransform, transform, "CargoTrain_0" );
				
				for( int i = 0, iCount = listTransform.Count; i < iCount; ++ i )
				{	
					GameObject go = ResourceManager.instance.LoadResource< GameObject >( DestroyEffectPrefab, true, true );
					
					if( null != go )
					{
						go.transform.position = listTransform[i].position;
						go.transform.rotation = listTransform[i].rotation;
						
						ParticleManager.instance.Add( go, false, false, true );
					}
				}
			}
			else
			{
				base.DisplayDeathEffect();
			}
		}
		
		public override void SetCulling( bool bCull )
		{
			// Repeating the current state does nothing, so the agent's culling check runs only on
			// a real toggle.
			if( IsCulling == bCull )
			{
				return;
			}
			
			if( null != agent )
			{
				agent.CheckCulling( bCull );
			}			
			
			base.SetCulling( bCull );
		}
    }
}
