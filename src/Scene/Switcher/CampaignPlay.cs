/*
 * Loads a campaign stage. The constructor registers a preload list, and InitSteps queues loading
 * steps that Entity.Enter follows with its own scene-pool and completion steps. Those steps load
 * an empty scene, reset the MonoManager service and unload unused assets. They then preload the
 * listed assets, the player's unit, cockpit, weapons, ammo, engine and skill resources, and the
 * map item effects, and finally load the stage scene. Update mirrors step progress onto the
 * loading UI, and Leave clears the in-game UI and releases the per-stage managers.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRATO.Common;
using TELRATO.Resource;
using TELRATO.Resource.Pool;
using TELRATO.Resource.Preloader;
using TELRATO.Command;
using ParadoxNotion.Services;

namespace TELRATO.Scene.Switcher
{
    public class CampaignPlay : Entity
    {
        /// <summary>
        /// Scene to load instead of the stage table entry. It is set from the second SetActionValue
        /// argument and cleared once the mission scene step has read it.
        /// </summary>
        public string               _scenePath       = string.Empty;


        public CampaignPlay(EType sceneType) : base(sceneType)
        {
            // Entries are only registered here. The resource preload step in InitSteps loads them
            // with Load and polls IsLoadComplete. The second argument is a count per name: 50 for
            // a few repeated UI items and 1 for most entries.
            _menualPreLoader.AddInfo("ai_AirCraftFSM",                      1);
            _menualPreLoader.AddInfo("ai_GenericFSM",                       1);
            _menualPreLoader.AddInfo("ai_HelicopterFSM",                    1);
            _menualPreLoader.AddInfo("ai_InfantryFSM",                      1);
            _menualPreLoader.AddInfo("ai_ShipFSM",                          1);
            _menualPreLoader.AddInfo("ai_TurretFSM",                        1);
            _menualPreLoader.AddInfo("ai_VehicleFSM",                       1);
            _menualPreLoader.AddInfo("ai_PVPHelicopterFSM",                 1);
            _menualPreLoader.AddInfo("ai_DroneFSM",                         1);
            _menualPreLoader.AddInfo("ai_BossTankFSM",                      1);

            _menualPreLoader.AddInfo("ai_NestedFSM_AirCraftCombat",         1);
            _menualPreLoader.AddInfo("ai_NestedFSM_GenericCombat",          1);
            _menualPreLoader.AddInfo("ai_NestedFSM_HelicopterCombat",       1);
            _menualPreLoader.AddInfo("ai_NestedFSM_InfantryCombat",         1);
            _menualPreLoader.AddInfo("ai_NestedFSM_ShipCombat",             1);
            _menualPreLoader.AddInfo("ai_NestedFSM_TurretCombat",           1);
            _menualPreLoader.AddInfo("ai_NestedFSM_VehicleCombat",          1);
            _menualPreLoader.AddInfo("ai_NestedFSM_PVPHelicopterCombat",    1);
            _menualPreLoader.AddInfo("ai_NestedFSM_BossTankCombat",         1);

			_menualPreLoader.AddInfo("ai_NestedFSM_PVPHelicopterAttack",    1);
			_menualPreLoader.AddInfo("ai_NestedFSM_HelicopterAttackFSM",    1);
			_menualPreLoader.AddInfo("ai_NestedFSM_BossTankAttack",          1);
			_menualPreLoader.AddInfo("ai_ShipFSM",                          1);
			_menualPreLoader.AddInfo("ai_TurretFSM",                        1);
			_menualPreLoader.AddInfo("ai_VehicleFSM",                       1);
			_menualPreLoader.AddInfo("ai_PVPHelicopterFSM",                 1);
			_menualPreLoader.AddInfo("ai_NestedFSM_PVPHelicopterCombat",    1);
			_menualPreLoader.AddInfo("ai_NestedFSM_PVPHelicopterAttack",    1);

			// Radar points, 2D assist items and mission assist arrows ask for 50 each, unlike the
			// single-instance panels around them.
			_menualPreLoader.AddInfo("ui_Item_RadarPoint",                  50);
			_menualPreLoader.AddInfo("ui_VR UI",							1); 
			_menualPreLoader.AddInfo("ui_Panel_PauseMain_WS",				1);
			_menualPreLoader.AddInfo("ui_Panel_PauseGeneral_WS",			1); 
			_menualPreLoader.AddInfo("ui_Panel_ControlDesc_WS",				1); 
			_menualPreLoader.AddInfo("ui_Panel_InGameResult_WS",			1); 
			_menualPreLoader.AddInfo("ui_Panel_DeathEffect",				1); 
			_menualPreLoader.AddInfo("ui_Panel_DeathEffect_SSC",			1); 
			_menualPreLoader.AddInfo("ui_panel_Radar_WS",					1); 
			_menualPreLoader.AddInfo("ui_Panel_VRHUD_Normal_SSC",			1); 
			_menualPreLoader.AddInfo("ui_Panel_VRHUD_Special_SSC",			1); 
			_menualPreLoader.AddInfo("ui_Panel_VRHUDStatus_WS",				1); 
			_menualPreLoader.AddInfo("ui_Panel_Dialog_WS",					1); 
			_menualPreLoader.AddInfo("ui_Panel_ShotCounter_WS",				1); 
			_menualPreLoader.AddInfo("ui_Panel_AutoTarget_SSC",				1); 
			_menualPreLoader.AddInfo("ui_Panel_AutoTarget_WS",				1); 
			_menualPreLoader.AddInfo("ui_Panel_Mission_WS",					1);		
			_menualPreLoader.AddInfo("ui_AutoTargetItem",					1);		
			_menualPreLoader.AddInfo("ui_TargetHPUI",						1);		
			_menualPreLoader.AddInfo("ui_Item_Assist2D",					50); 
			_menualPreLoader.AddInfo("ui_Item_AssistWorld",					1); 
			_menualPreLoader.AddInfo("ui_Panel_SystemMsg_WS",				1); 
			_menualPreLoader.AddInfo("ui_Panel_SystemMsg_SSC",				1); 
			_menualPreLoader.AddInfo("ui_Panel_InGameTutorial_WS",			1); 
			_menualPreLoader.AddInfo("ui_Panel_Shutter_WS",					1); 
			_menualPreLoader.AddInfo("ui_Panel_TargetIndicator_SSC",		1); 
			_menualPreLoader.AddInfo("ui_Panel_DebugMenu_WS",				1);
			_menualPreLoader.AddInfo("ui_Panel_Purchase_CURVED",			1);
			_menualPreLoader.AddInfo("ui_Panel_TargetIndicator_WS",			1);					
			_menualPreLoader.AddInfo("ui_MissionAssistArrow",				50);					

            _menualPreLoader.AddInfo("fx_etc_spark",                        1);
            _menualPreLoader.AddInfo("fx_UI_reward",                        1);

            // The menu navigation sound is the one sound entry that requests 3.
            _menualPreLoader.AddInfo("sound_FE_Common_MenuNavigation",      3);
            _menualPreLoader.AddInfo("sound_FE_Common_GaugeBarSoundEffect_v1", 1);
            _menualPreLoader.AddInfo("sound_FE_Common_RewardBoxOpen",      1);
        }

        public override void SetActionValue(params object[] args)
        {
            base.SetActionValue(args);

            // args[0] is read by Entity.SetActionValue as the step flag. A missing or non-string
            // second argument keeps the current path, which is empty after any earlier load.
            if(args.Length >= 2 && args[1] is string)
            {
                _scenePath = (string)args[1];
            }

        }

        protected override void InitSteps()
        {
            base.InitSteps();

            // With the step flag off, only the fresh controller from base.InitSteps exists, so
            // Entity.Enter runs just its scene-pool and completion steps.
            if(_OnStep == false)
            {
                return;
            }

            // Shared by the async steps below. Each step clears it once its operation is done, so
            // the next step starts from null.
            AsyncOperation aSync = null;
            {// 빈씬 로딩
                // First step added by this class: it starts loading the empty scene and polls
                // until that load is done.
                Step step = new Step();
                step.EnterAction = () =>
                {
                    // Each step counts the operations it waits on in _CompleteStep and raises
                    // _CurrentStep as each one finishes, so the two match once all have reported
                    // back.
                    step._CompleteStep ++;
                    aSync = ResourceManager.instance.LoadLevelAsync("scene_empty");
                };
                step.UpdateAction = () =>
                {
                    if (aSync != null && aSync.isDone)
                    {
                        ++step._CurrentStep;

                        aSync = null;
                        // Runs once the empty scene is in; it hides the flare on the loading UI if
                        // that UI is showing.
                        base.LoadLevelAsyncComplete();
                    }
                    
                };

                _stepController.AddStep(step);
            }


            {// 세팅된 해제 작업.
                Step step = new Step();
                step.EnterAction = () =>
                {
                    step._CompleteStep ++;
                };
                step.UpdateAction = () =>
                {
					// Releases the MonoManager service instance on the first update of this step
					// and advances at once.
					ParadoxNotion.Services.MonoManager.ReleaseInstance();
                    ++step._CurrentStep;
                };

                _stepController.AddStep(step);
            }

            {// 세팅된 해제 작업 두번째.
                Step step = new Step();
                step.EnterAction = () =>
                {
                    step._CompleteStep ++;
                };
                step.UpdateAction = () =>
                {
                    // Leave sets this pause flag while tearing a stage down, so it is cleared here
                    // before the new stage starts.
                    if(ParadoxNotion.Services.MonoManager.pause == true)
                    {
                        ParadoxNotion.Services.MonoManager.pause = false;
                    }

                    // Adjustment checking on the game environment is switched off for the new
                    // stage.
                    TSingleton<GameEnviroment>.instance.isCheckAdjust = false;
                    ++step._CurrentStep;
                };

                _stepController.AddStep(step);
            }

            {// 이전 클래스 객체 해제.
                Step step = new Step();
                step.EnterAction = () =>
                {
                    step._CompleteStep ++;
					// Started only after the empty scene has loaded, when the previous scene's
					// assets are no longer held by a loaded scene.
					aSync = ResourceManager.instance.UnloadUnusedAssets();
                };
                step.UpdateAction = () =>
                {
					if (aSync != null && aSync.isDone)
                    {
                        ++step._CurrentStep;
                    
                        aSync = null;
                    }
                };

                _stepController.AddStep(step);
            }

            {// 리소스 프리로드.
                Step step = new Step();
                step.EnterAction = () =>
                {
                    step._CompleteStep ++;

                    // Loads every entry registered in the constructor; the update waits until the
                    // preloader reports completion.
                    _menualPreLoader.Load();
                };
                step.UpdateAction = () =>
                {
                    if(_menualPreLoader.IsLoadComplete() == true)
                    {
                        ++step._CurrentStep;
                    }
                };

                _stepController.AddStep(step);
            }


            {// 유닛 프리로드.
                Step step = new Step();
                step.EnterAction = () =>
                {
                    step._CompleteStep ++;

                    // The forced index for the current difficulty overrides the player's choice
                    // unless it is 0. For example, a selection of 3 with forced 0 loads unit 3,
                    // and with forced 5 loads unit 5.
                    int gunshipIndex = UserData.instance.curSelectGunship;
                    int reqUnitIndex = CampaignManager.instance.stageBaseData.ForcedGunshipIndexList[CampaignManager.instance.difficulty];
                    if(reqUnitIndex != 0)
                    {
                        gunshipIndex = reqUnitIndex;
                    }

                    //선택된 유닛 데이터
                    PlayerUnitData unit = Singleton<TableManager>.instance.playerUnitTable.GetData(gunshipIndex);

                    string mobileResourcePath = string.Empty;

                    // On GearVR and Daydream, Normal and Tutorial stages use the cockpit model.
                    // Other platforms, other stage types or an empty cockpit path fall back to
                    // MobileResourcePath.
                    if (Framework.instance._platform == Framework.Platform.GearVR ||
                       Framework.instance._platform == Framework.Platform.Daydream)
                    {
                        switch (CampaignManager.instance.StageType)
	                    {
                            case EStageType.Normal:
                            case EStageType.Tutorial:
                                mobileResourcePath = unit.CockpitResourcePath;
                            break;
	                    }
                    }

                    if (string.IsNullOrEmpty(mobileResourcePath))
                    {
                        mobileResourcePath = unit.MobileResourcePath;
                    }

                    //유닛 정보
                    ResourceManager.instance.PreloadResourceAsync(mobileResourcePath, 1, ResourceManager.EPoolType.Normal, () => 
                    {
                        ++step._CurrentStep;
                    });
                    // The increment at the start of this action covers the unit model, this one
                    // covers the cockpit and the next one the rotor sound, so three callbacks meet
                    // three increments.
                    step._CompleteStep ++;
                    

                    //콕핏 정보
                    ResourceManager.instance.PreloadResourceAsync(unit.CockPitIndex, 1, ResourceManager.EPoolType.Normal, () =>
                    {
                        ++step._CurrentStep;
                    });
                    step._CompleteStep ++;

                    //로터 사운드 프리로드
                    ResourceManager.instance.PreloadResourceAsync(unit.RotorSound, 1, ResourceManager.EPoolType.Normal, () =>
                    {
                        ++step._CurrentStep;
                    });

                    // 실제 인벤토리에 들어있는 무기 장착할때랑 베이스 코드랑 나눠보자.
                    UnitElem unitItem = InventoryManager.instance.FindItemOfIndexAtFirst<UnitElem>(EItemType.Unit, unit.PlayerUnitIndex);
                    if (unitItem != null)
                    {
                        List<WeaponElem> weaponList = InventoryManager.instance.GetEquipWeaponList(unitItem.ItemSN);

                        for (int i = 0; i < weaponList.Count; ++i)
                        {
                            WeaponBaseData weapon = Singleton<TableManager>.instance.weaponbasetable.FindIndex(weaponList[i].ItemIndex);

                            // Each weapon adds two counts for its model and effect, one for each
                            // non-null sound in either list, and one for ammo. A weapon with two
                            // sounds and an empty second list counts 2 + 2 + 1 = 5.
                            step._CompleteStep ++;
                            // 무기.
                            ResourceManager.instance.PreloadResourceAsync(weapon._strResourcePath, 1, ResourceManager.EPoolType.Normal, () =>
                            {
                                ++step._CurrentStep;
                            });
                            step._CompleteStep ++;

                            // 무기 이펙트.
                            ResourceManager.instance.PreloadResourceAsync(weapon._strEffect, 1, ResourceManager.EPoolType.Normal, () =>
                            {
                                ++step._CurrentStep;
                            });


                            // 무기 사운드.
                            for (int j = 0; j < weapon.SoundList.Count; ++j)
                            {
                                // Null sound entries are skipped without counting, so they add
                                // nothing the step has to wait for.
                                if(weapon.SoundList[j] != null)
                                {
                                    step._CompleteStep ++;
                                    ResourceManager.instance.PreloadResourceAsync(weapon.SoundList[j], 1, ResourceManager.EPoolType.Normal, () =>
                                    {
                                        ++step._CurrentStep;
                                    });
                                }
                            }

                            // 무기 사운드2.
                            for (int j = 0; j < weapon.SoundList2.Count; ++j)
                            {
                                if(weapon.SoundList2[j] != null)
                                {
                                    step._CompleteStep ++;
                                    ResourceManager.instance.PreloadResourceAsync(weapon.SoundList2[j], 1, ResourceManager.EPoolType.Normal, () =>
                                    {
                                        ++step._CurrentStep;
                                    });
                                }
                            }


                            // 앰모.
                            AmmoData ammo = Singleton<TableManager>.instance.ammomanager.FindIndex(weapon._iAmmoSetIndex);

                            // Ammo is looked up from the weapon's ammo set index and preloaded as
                            // one more counted operation.
                            step._CompleteStep ++;
                            ResourceManager.instance.PreloadResourceAsync(ammo._strResourcePath, 1, ResourceManager.EPoolType.Normal, () =>
                            {
                                ++step._CurrentStep;
                            });
                        }
                    }
                    else
                    {
                        // Uses the same per-weapon counting as the inventory branch, over every
                        // weapon of every group.
                        List<WeaponBaseGroupData> groupDataList = unit.GetWeaponBaseGroupDataList();

                        for (int k = 0; k < groupDataList.Count; ++k)
                        {
                            List<WeaponBaseData> weaponDataList = groupDataList[k].GetWeaponBaseDataList();        
                            for (int i = 0; i < weaponDataList.Count; ++i)
                            {
                                WeaponBaseData weapon = weaponDataList[i];

                                step._CompleteStep ++;
                                // 무기.
                                ResourceManager.instance.PreloadResourceAsync(weapon._strResourcePath, 1, ResourceManager.EPoolType.Normal, () =>
                                {
                                    ++step._CurrentStep;
                                });
                                step._CompleteStep ++;

                                // 무기 이펙트.
                                ResourceManager.instance.PreloadResourceAsync(weapon._strEffect, 1, ResourceManager.EPoolType.Normal, () =>
                                {
                                    ++step._CurrentStep;
                                });


                                // 무기 사운드.
                                for (int j = 0; j < weapon.SoundList.Count; ++j)
                                {
                                    if (weapon.SoundList[j] != null)
                                    {
                                        step._CompleteStep ++;
                                        ResourceManager.instance.PreloadResourceAsync(weapon.SoundList[j], 1, ResourceManager.EPoolType.Normal, () =>
                                        {
                                            ++step._CurrentStep;
                                        });
                                    }
                                }

                                // 무기 사운드2.
                                for (int j = 0; j < weapon.SoundList2.Count; ++j)
                                {
                                    if (weapon.SoundList2[j] != null)
                                    {
                                        step._CompleteStep ++;
                                        ResourceManager.instance.PreloadResourceAsync(weapon.SoundList2[j], 1, ResourceManager.EPoolType.Normal, () =>
                                        {
                                            ++step._CurrentStep;
                                        });
                                    }
                                }


                                // 앰모.
                                AmmoData ammo = Singleton<TableManager>.instance.ammomanager.FindIndex(weapon._iAmmoSetIndex);

                                step._CompleteStep ++;
                                ResourceManager.instance.PreloadResourceAsync(ammo._strResourcePath, 1, ResourceManager.EPoolType.Normal, () =>
                                {
                                    ++step._CurrentStep;
                                });
                            }
                        }
                    }

                    // An equipped engine is preferred; without one, the unit's first listed engine
                    // index is used. No booster sound is loaded when the table has no match.
                    EngineElem targetEngineItem = Singleton<UserData>.instance.Engine.GetEquipEngine(unit.PlayerUnitIndex);
                    EngineData targetEngine = null;

                    //선택된 엔진 프리로드
                    if(targetEngineItem == null)
                    {
                        targetEngine = Singleton<TableManager>.instance.enginetable.Find(unit.EngineIndexs[0]);
                    }
                    else
                    {
                        targetEngine = Singleton<TableManager>.instance.enginetable.Find(targetEngineItem.ItemIndex);
                    }

                    if(targetEngine != null)
                    {
                        step._CompleteStep ++;
                        ResourceManager.instance.PreloadResourceAsync(targetEngine._strBoosterSound, 1, ResourceManager.EPoolType.Normal, () =>
                        {
                            ++step._CurrentStep;
                        });
                    }


                    // Skill assets are skipped for Special stages.
                    if (CampaignManager.instance != null && Singleton<CampaignManager>.instance.StageType != EStageType.Special)
                    {
                        Dictionary<string, int> datas = ActiveSkillCreator.GetSkillPreLoadDatas(unit.PlayerUnitSkillGroupIndex);
                    
                        Dictionary<string, int>.Enumerator dicator = datas.GetEnumerator();
                        while(dicator.MoveNext())
                        {
                            step._CompleteStep ++;
                            // If a pool already exists for the key, it is enlarged by the
                            // requested count and counted as done at once instead of being loaded
                            // again. For example, an existing pool with value 3 gets AddSize(3),
                            // and both counters rise together.
                            PoolData poolData = Singleton<ResourceManager>.instance.GetData(dicator.Current.Key);
                            if(poolData != null)
                            {
                                poolData.AddSize(dicator.Current.Value);
                                ++step._CurrentStep;
                                continue;
                            }

                            // Otherwise a new pool of the requested count is preloaded and counted
                            // when its callback fires.
                            ResourceManager.instance.PreloadResourceAsync(dicator.Current.Key, dicator.Current.Value, ResourceManager.EPoolType.Normal, () =>
                            {
                                ++step._CurrentStep;
                            });
                        }
                    }
                };
                // Nothing to poll here, because the preload callbacks raise _CurrentStep
                // themselves.
                step.UpdateAction = () =>
                {


                };

                _stepController.AddStep(step);
            }

            {
                // 미션 에셋 프리로드.
                Step step = new Step();
                step.EnterAction = () =>
                {

                    // Five map item effects whose resources are each preloaded with a count of 5.
                    int[] imapItemEffectStingTable = new int[] {(int)EMapItemEffect.AttackPowerUp, 
                        (int)EMapItemEffect.HpRecovery, 
                        (int)EMapItemEffect.AddDollar_1,
                        (int)EMapItemEffect.AddDollar_2,
                        (int)EMapItemEffect.AddDollar_3};

                    for (int i = 0; i < imapItemEffectStingTable.Length; ++i)
                    {
                        string mapMaterialPath = string.Empty;
                        mapMaterialPath = ItemBaseTable.GetMapItemResource((EMapItemEffect)imapItemEffectStingTable[i]);

                        // Effects without a resource path add no count. If none of them has a
                        // path, this step adds nothing to either counter.
                        if (!string.IsNullOrEmpty(mapMaterialPath))
                        {
                            step._CompleteStep++;
                            ResourceManager.instance.PreloadResourceAsync(mapMaterialPath, 5, ResourceManager.EPoolType.Normal, () =>
                            {
                                ++step._CurrentStep;
                            });
                        }
                    }
                };

                step.UpdateAction = () =>
                {

                };

                _stepController.AddStep(step);
            }

            {// 미션 씬 로딩.
                Step step = new Step();
                step.EnterAction = () =>
                {
                    step._CompleteStep ++;
                    string path = string.Empty;
                    // An explicit path wins. Otherwise the stage table's path for the current
                    // difficulty is used, and with no stage data the path stays empty.
                    if (string.IsNullOrEmpty(_scenePath))
                    {
                        StageBaseData stageBaseData = CampaignManager.instance.stageBaseData;
                        if (stageBaseData != null)
                        {
                            path = stageBaseData.ScenePathList[CampaignManager.instance.difficulty];
                        }
                    }
                    else
                    {
                        path = _scenePath;
                    }

                    // The path is used once. Clearing it makes the next entry fall back to the
                    // stage table unless a new path is passed, and IsNullOrEmpty treats the null
                    // set below the same way.
                    _scenePath = string.Empty;
                    // Only Mobile, GearVR and Daydream start a load here; on the other platforms
                    // aSync stays null.
                    switch (Framework.instance._platform)
                    {
                        case Framework.Platform.Mobile:
                            aSync = ResourceManager.instance.LoadLevelAsync(path);
                            break;

                        case Framework.Platform.GearVR:
                        case Framework.Platform.Daydream:
                           aSync = ResourceManager.instance.LoadLevelAsync(path);
                           break;

                        case Framework.Platform.PS4VR:
                            break;

                        case Framework.Platform.XBox:
                            break;

                        default :
                            break;
                    }
                    _scenePath = null;
                };
                step.UpdateAction = () =>
                {
                    if (aSync != null && aSync.isDone)
                    {
                        ++step._CurrentStep;

                        aSync = null;
                    }
                };
                _stepController.AddStep(step);
            }
        }

        public override void Update()
        {
            // Progress is pushed to the loading UI only while steps are still running and once it
            // is non-zero.
            if(_stepController._IsComplete == false)
            {
                if (_stepController._StepProgress != 0)
                {
                    TSingleton<ContentsManager>.instance._loadingUI.SetProgress(_stepController._StepProgress);
                }
            }
            // The base Update advances the step controller.
            base.Update();
        }

        public override void Leave()
        {
            // base.Leave runs first, clearing sounds and resources and detaching the controller
            // before the stage-specific teardown.
            base.Leave();
            // Each singleton is checked for existence before use, so leaving works even when it
            // was never created.
            if (CameraManager.IsExist() == true)
            {
                CameraManager._Instance.AttachCamera(null);
            }

            if (ContentsManager.IsExist() == true)
            {
                ContentsManager.instance._inGameResultUI.ContentClear();
                ContentsManager.instance._autoTargetUI.Clear();
                ContentsManager.instance._dialogUI.ContentClear();
                ContentsManager.instance._vrHudUI.Clear();
                ContentsManager.instance._missionAssistUI.Clear();
				ContentsManager.instance._systemMsgUI.Clear();
            }


			if (InGameUI.IsExist())
			{
				InGameUI.instance.Clear();
			}
            UIManager.instance.Clear();


            // Per-stage managers are released here. The MonoManager pause flag set among them is
            // cleared again by the entry steps of CampaignPlay and Cutscene.
            ParticleManager.ReleaseInstance();
            ProjectileManager.ReleaseInstance();
			UnitManager.ReleaseInstance();
            AIAgentMgr.ReleaseInstance();

			MonoManager.pause = true;
   
            DestroyManager.ReleaseInstance();
            VibrationMgr.ReleaseInstance();
            FormulaManager.ReleaseInstance();
            MissionManager.ReleaseInstance();
            MissionAreaObjectManager.ReleaseInstance();
            MissionAreaGroupManager.ReleaseInstance();
            MissionAreaCylinderManager.ReleaseInstance();
            StopWatchTimerManager.ReleaseInstance();
            AmmoCostCalculator.ReleaseInstance();

            // Stage data is reset only when the campaign manager exists.
            if ( CampaignManager.IsExist() == true )
            {
                CampaignManager.instance.ResetStageData();
            }

        }
    }

}
