/*
 * Runs gameplay scene entry, exit and preloading. On top of the base pool, it adds a stage pool
 * loaded from a fixed JSON name. LoadPool starts both pools, and IsLoading and IsCompletePreload
 * combine their states. Enter logs the start, prepares the in-game UI for VR or non-VR, pauses the
 * game and calls the base Enter. After the loading screen fades, it shows the in-game UI and a
 * message listing active items.
 */
using UnityEngine;

namespace TELRATO.Scene
{
    using Common;
    
    public class Play : Base
    {
        [SerializeField]
        [Header("[Class - TELRATO.Scene.Play]")]
        protected Resource.Preloader.Scene _stagePreloader = new Resource.Preloader.Scene();

        public Play()
        {
            // The stage preloader uses the pool_StageDefault JSON in every Play scene, GameManager
            // included.
            _stagePreloader.SetJsonName("pool_StageDefault");
        }

        public override void Enter()
        {
            if (CampaignManager.IsExist())
            {
                CampaignManager.instance.LogScreen();
            }
            
            // CampaignStart
            CampaignManager.LogEvent("played");

            TSingleton<ContentsManager>.instance._systemMsgUI._tic = 2.2f;

            // In VR mode the singleton in-game UI object is turned off. Otherwise the instance is
            // set and the ui_VR UI resource is loaded, detached from any parent and placed at
            // (10000, 10000, 1000).
            if (UIManager.instance.IsVRMode())
            {
                Singleton<InGameUI>.instance.gameObject.SetActive(false);
            }
            else
            {
                InGameUI.SetInstance();

                GameObject go = Singleton<ResourceManager>.instance.LoadResource<GameObject>("ui_VR UI", true);
                if (go != null)
                {
                    Utility.SetParent(go, null, true);
                    Vector3 tmpPos = new Vector3(10000f, 10000f, 1000f);
                    go.transform.position = tmpPos;
                }
            }
            
            // The pause flag is set before base.Enter and before the loading fade starts.
            GameEnviroment.instance.isPauseGame = true;

            base.Enter();
            
            TSingleton<ContentsManager>.instance._loadingUI.GoLastSibling();
            // Everything in this callback waits until the loading screen has finished hiding.
            // GoLastSibling runs first so the loading screen draws above the other UI.
            TSingleton<ContentsManager>.instance._loadingUI.HideEffect(() => {
                UIManager.instance.ShowCursor(false);

                TSingleton<ContentsManager>.instance._inGameUI.Show();

                // 시작 디스플레이 (아이템적용, 아이템 이펙트설정)
                string tmp = string.Empty;
                for (int i = 0; i < CampaignManager.instance._activeItemIndex.Count; i++)
                {
                    ItemBaseData itemBaseData = Singleton<TableManager>.instance.itemBaseTable.Find(CampaignManager.instance._activeItemIndex[i]);
                    if (itemBaseData != null)
                    {
                        // The newline is placed before every entry whose index is not zero. For
                        // example, MaxHpUp then TotalAmmoUp gives "HP text\nAmmo text".
                        if (i != 0)
                            tmp += "\n";

                        // An item effect not listed here adds no text for that item.
                        switch ((EItemEffect)itemBaseData.ItemEffect)
                        {
                            case EItemEffect.MaxHpUp:
                                {
                                    tmp += Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.ITEM_EQUIP_MESSAGE_HP);
                                    break;
                                }
                            case EItemEffect.RewardExpUp:
                                {
                                    tmp += Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.ITEM_EQUIP_MESSAGE_Reward);
                                    break;
                                }
                            case EItemEffect.TotalAmmoUp:
                                {
                                    tmp += Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.ITEM_EQUIP_MESSAGE_Ammo);
                                    break;
                                }
                        }
                    }
                    else
                    {
                        Debug.LogError("Scene.Play::Enter : " + CampaignManager.instance._activeItemIndex[i] + " 가 없습니다");
                    }
                }
                // A message is sent only when at least one item index is active.
                if (CampaignManager.instance._activeItemIndex.Count > 0)
                {
                    TSingleton<ContentsManager>.instance._systemMsgUI.Message(tmp);
                }

                TSingleton<CommandManager>.instance.ResetUICommand();
                TSingleton<ContentsManager>.instance._shutterUI.ShowFromStart();
            });
        }
                
        public override void Exit()
        {
            base.Exit();

            SoundManager.instance.ClearResult();
            TSingleton<ContentsManager>.instance._inGameUI.Hide();
            TSingleton<ContentsManager>.instance._inGameResultUI.Hide();
            TSingleton<CommandManager>.instance.UIOption(false);
        }

        public override bool LoadPool()
        {
            base.LoadPool();
            _stagePreloader.Load();
            // The return value is always true, whatever base.LoadPool reports.
            return true;
        }

        public override bool IsLoading()
        {
            bool isLoad = base.IsLoading();
            bool isStageLoad = _stagePreloader.IsLoading();

            // Reports loading while either the base pool or the stage pool is still loading,
            // so it turns false only once both finish.
            if (isLoad || isStageLoad)
            {
                return true;
            }
            return false;
        }

        public override bool IsCompletePreload()
        {
            // Preloading counts as complete only when the stage preloader and the base preload
            // have both finished.
            return _stagePreloader.IsLoadComplete() && base.IsCompletePreload();
        }
    }
}
