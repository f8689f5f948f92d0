/*
 * Menu of act slots. Each slot is filled through UpdateData, and a difficulty pick stores the act
 * and difficulty in CampaignManager before switching the lobby to the episode view.
 */
using UnityEngine;
using UnityEngine.UI;
namespace TELRATO
{
	public class Panel_ActSelectMenu : UI.Panel
	{
		[SerializeField]
		Inspactor _inspactor = new Inspactor();

		void OnEnable()
		{
			for (int i = 0; i < _inspactor.actSelectSlot.Length; i++) {
				_inspactor.actSelectSlot[i].SetDifficultyHide();
			}
		}

		public void UpdateData(int actIndex, int openDiff)
		{
			// actIndex starts at 1, so act 1 uses slot 0. Assigning the callback replaces any
			// earlier one.
			_inspactor.actSelectSlot[actIndex-1].SetActSelectSlot(openDiff);
			_inspactor.actSelectSlot[actIndex-1].SetActIndex(actIndex);
			_inspactor.actSelectSlot[actIndex-1]._onSelectAct = OnSelect;
		}
		void OnSelect(int actIndex /*액트*/, int difficulty/*난이도*/)
		{
			CampaignManager.instance.act = actIndex;
			CampaignManager.instance.difficulty = difficulty;
            TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(EGameMode.campaignEpisode);
		}
		[System.Serializable]
		public class Inspactor
		{
			public Item_ActSelectSlot[] actSelectSlot;
		}
	}
}
