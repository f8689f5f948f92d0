/*
 * Keeps a fixed pool of ten stage buttons under _layer, all in one ToggleGroup. SetStage fills the
 * pool per episode from CampaignManager: one button per stage in the episode's dictionary, in
 * enumeration order, with the rest hidden and the layer widened to fit. SetLastClick and
 * FirstClick select the button for CampaignManager.stage, treating that value as 1-based.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TELRATO
{
    public class StageUI : MonoBehaviour
    {
        public RectTransform _layer;

        int MAX_STAGE_COUNT = 10;

        [HideInInspector]
        public List<StageItemUI> _listStageItem = new List<StageItemUI>();

        void Start()
        {

            for(int i = 0; i < MAX_STAGE_COUNT; i++)
            {
                StageItemUI item = 
                    Singleton<ResourceManager>.instance.LoadResource<GameObject>("UI/FE/ButtonStage",true, true).GetComponent<StageItemUI>();

                // A shared ToggleGroup keeps at most one stage toggle on at a time.
                item.GetComponent<Toggle>().group = _layer.GetComponent<ToggleGroup>();
                item.transform.SetParent(_layer);
                item.transform.localScale = Vector3.one;

                if (item.gameObject.activeSelf)
                    item.gameObject.SetActive(false);

                _listStageItem.Add(item);
            }
        }

        public void OnClickStage()
        {

        }

        public void SetStage(int episodeIndex)
        {
            int iStageCount = 
                Singleton<CampaignManager>.instance._dicEpisodeInfo[episodeIndex]._dicStageInfo.Count;

            Dictionary<int,StageInfo>.Enumerator iter = Singleton<CampaignManager>.instance._dicEpisodeInfo[episodeIndex]._dicStageInfo.GetEnumerator();

            int temp = 0;
            // The loop stops at ten slots, so only the first ten stages of a larger episode show.
            // With 4 stages, slots 0–3 are filled and 4–9 are hidden.
            for(int i =0; i < MAX_STAGE_COUNT; i++)
            {
                if(i >= iStageCount)
                {
                    _listStageItem[i].ShowItem(false);
                }
                else
                {
                    _listStageItem[temp].ShowItem(true);
                    iter.MoveNext();
                    _listStageItem[temp].SetStageItem(iter.Current.Value, temp);
                    temp++;
                }
            }

            float itemWidth = _listStageItem[0].GetComponent<RectTransform>().rect.width;
            float layerWidth = 0f;

            // The layer only grows to fit, never shrinks; 7 stages of width 200 need 1400.
            if (iStageCount > 0)
            {
                layerWidth = itemWidth * iStageCount;
            }

            if(layerWidth > _layer.sizeDelta.x)
            {
                _layer.sizeDelta = new Vector2(layerWidth, _layer.rect.height);
            }
        }

        public void SetLastClick()
        {
            // Stage numbers are 1-based, so stage 1 selects button 0.
            _listStageItem[Singleton<CampaignManager>.instance.stage - 1].GetComponent<Toggle>().isOn = true;
        }

        public void FirstClick()
        {
            int index = Singleton<CampaignManager>.instance.stage - 1;

            // The index must also be in range, since stage 0 or above 10 falls outside the pool.
            if (_listStageItem.Count > 0)
            {
                EventSystem.current.SetSelectedGameObject(_listStageItem[index].gameObject);
                _listStageItem[index].GetComponent<Toggle>().isOn = true;
                _listStageItem[index].OnClickStage();
            }
        }

    }

}
