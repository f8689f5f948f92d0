/*
 * One stage button in the campaign stage list. SetStageItem stores the stage, fills its number and
 * difficulty-specific title, hides the lock icon and places the button by slot. OnClickStage
 * writes the stage into CampaignManager as the current selection when the Toggle is on and the
 * lock icon is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class StageItemUI : MonoBehaviour
    {
        public Text _stageNumber;
        public Text _stageTitle;
        public Image _lockIcon;

        StageInfo info = null;

        int stageNum = 0;

        public void OnClickStage()
        {
            if (gameObject.GetComponent<Toggle>().isOn)
            {
                // A visible lock icon keeps the selection from being written; SetStageItem always
                // hides it.
                if (!(_lockIcon.gameObject.activeSelf))
                {
                    Singleton<CampaignManager>.instance._stageInfo = info;
                    Singleton<CampaignManager>.instance.stageBaseData = info._stageBaseData;
                    Singleton<CampaignManager>.instance.stage = stageNum;
                }
            }
        }

        public void SetStageItem(StageInfo stage, int pos)
        {
            info = stage;
            // The base index is stored as the selected stage number; StageUI subtracts 1 from it
            // to index its button list.
            stageNum = stage._stageBaseData.StageBaseIndex;

            StageBaseData stageData = stage._stageBaseData;

            this._stageNumber.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Campaign_StageButton) + " " + stageData.StageBaseIndex.ToString();

            // Titles are per difficulty, so the list is indexed by CampaignManager's current
            // difficulty.
            int iTitleIndex = stageData.TitleCaptionIndexList[Singleton<CampaignManager>.instance.difficulty];

            this._stageTitle.text = Singleton<TableManager>.instance.language.GetLanguage(iTitleIndex);

            this._lockIcon.gameObject.SetActive(false);

            RectTransform rect = GetComponent<RectTransform>();
            if (null != rect)
            {
                // Slots sit side by side: slot 3 with a width of 200 gets x = 600.
                rect.anchoredPosition = new Vector2(pos * rect.rect.width, 0);
            }

        }

        public void ShowItem(bool isShow)
        {
            gameObject.SetActive(isShow);
        }
    }

}
