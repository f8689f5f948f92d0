/*
 * Tracks opened and cleared stages as StageElement records keyed by episode, stage and difficulty.
 * Parse fills the list from a local save and ParseToServer from a server progress array; both
 * append, so Clear must run first to avoid duplicates. Queries scan the list linearly, and an
 * existing record means the stage is open. AddStage opens follow-up stages after a finish, limited
 * by the table's highest open difficulty.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace TELRATO
{
	/// 클리어한 stage의 정보
	[Serializable]
	public class StageElement
	{
		public int act 			        { get; set; }
		public int episode 		        { get; set; }
		public int stage 		        { get; set; }
		public int difficulty 	        { get; set; }
		public bool clear 		        { get; set; }
	}


	/// 클리어한 스테이지 저장
	public class SaveStage : SaveDataBase
	{
		public List<StageElement> clearList = new List<StageElement>();

		public override void Parse(JsonData jsonData)
		{
			Restore = Convert.ToBoolean(jsonData["Restore"].ToString());
			JsonData data = jsonData["Data"];

			for(int i=0; i<data.Count; i++)
			{
				JsonData forwardData = data[i];
				StageElement element = new StageElement();
				// Explicit JsonData casts throw when a field has a different JSON type.
				element.act = (int)forwardData["act"];
				element.episode = (int)forwardData["episode"];
				element.stage = (int)forwardData["stage"];
				element.difficulty = (int)forwardData["difficulty"];
				element.clear = (bool)forwardData["clear"];

				clearList.Add(element);
			}
		}

		public override void Clear()
		{
			base.Clear();
			clearList.Clear();
		}

		public void ParseToServer(JsonData jsonData)
		{
			JsonData data = jsonData["progress"];

			for (int i = 0; i < data.Count; i++)
			{
				JsonData forwardData = data[i];
				// LitJson maps each entry onto the properties by name.
				StageElement element = JsonMapper.ToObject<StageElement>(forwardData.ToJson());
				clearList.Add(element);
			}
		}

		public override void DataToJsonRestore(JsonWriter writer)
		{
			writer.WriteObjectStart();
			writer.WritePropertyName("Restore");       JsonMapper.ToJson(Restore, writer);
			writer.WritePropertyName("Data");
			DataToJson(writer);
			writer.WriteObjectEnd();
		}
		public override void DataToJson(JsonWriter writer)
		{
			// An empty list is seeded with act 1, episode 1, stage 1, difficulty 0 and not
			// cleared, and that record stays in clearList after writing.
			if(clearList.Count == 0)
			{
				StageElement element = new StageElement();
				element.act = 1;
				element.episode = 1;
				element.stage = 1;
				element.difficulty = 0;
				element.clear = false;
				clearList.Add(element);
			}

			JsonMapper.ToJson(clearList, writer);
		}

		/// 에피소드, 스테이지, 난이도에 해당하는 스테이지가 클리어되었는지 여부
		public bool IsClearStage(int episode, int stage, int difficulty)
		{
			for(int i=0;i<clearList.Count; i++)
			{
				if(clearList[i].episode == episode
				&& clearList[i].stage == stage
				&& clearList[i].difficulty == difficulty)
				{
					return clearList[i].clear;
				}
			}

			return false;
		}

		/// 액트가 활성화 되었는지 여부
		public int GetDifficultyOfActiveAct(int act)
		{
			// The result is -1 when no record matches the act; otherwise it is the highest
			// difficulty seen, so records at 0 and 2 give 2.
			int iResultDifficulty = -1;

			for(int i=0; i<clearList.Count; i++)
			{
				if(clearList[i].act == act &&
					clearList[i].difficulty > iResultDifficulty)
				{
					iResultDifficulty = clearList[i].difficulty;
				}
			}

			return iResultDifficulty;
		}

		/// 해당 에피소드가 잠김 상태 인가
		public bool GetEpisodeIsLock(int episode)
		{
			for(int i=0; i<clearList.Count; ++i)
			{
				// An episode counts as unlocked as soon as any record for it exists, whether
				// cleared or not.
				if(clearList[i].episode == episode) return false;
			}

			return true;
		}

		/// 해당 에피소드가 Diff Lock 상태인가
		public int OpenDifficulty(int episode, int stage)
		{
			int iResultDifficulty = 0;

			for(int i=0; i<clearList.Count; ++i)
			{
				if(clearList[i].episode == episode
					&& clearList[i].stage == stage
					&& iResultDifficulty < clearList[i].difficulty)
				{
					iResultDifficulty = clearList[i].difficulty;
				}
			}

			return iResultDifficulty;
		}

		public bool HasStage(string strId, int starCnt)
		{
			return false;
		}

		public StageElement GetStageInfo(int epi, int stage, int diff)
		{
			for(int i=0;i<clearList.Count; i++)
			{
				if(clearList[i].episode == epi
					&& clearList[i].stage == stage
					&& clearList[i].difficulty == diff)
				{
					return clearList[i];
				}
			}

			return null;
		}

		public void SetClearStage(int epi, int stage, int diff)
		{
			for(int i=0;i<clearList.Count; i++)
			{
				if(clearList[i].episode == epi
					&& clearList[i].stage == stage
					&& clearList[i].difficulty == diff)
				{
					// Marks every matching record. A key with no record adds nothing.
					clearList[i].clear = true;
				}
			}
		}

		private bool OpenStage(int epiIndex, int stageIndex, int diffIndex)
		{
			StageElement stageElement = GetStageInfo(epiIndex, stageIndex, diffIndex);
			OpenStageInfo tblInfo = Singleton<TableManager>.instance.stagebaseTable.GetOpenStageInfo();

			// Difficulties above the table's _openDiff are never opened.
			if(diffIndex > tblInfo._openDiff) { return false; }

			// Returns true only when a new record is created; an existing record is left as it is.
			if(stageElement == null)
			{
				StageElement item = new StageElement();
				item.act = Singleton<TableManager>.instance.stagebaseTable.FindAct(epiIndex);
				item.episode = epiIndex;
				item.stage = stageIndex;
				item.difficulty = diffIndex;
				item.clear = false;
				clearList.Add(item);

				return true;
			}

			return false;
		}

		public StageElement AddStage(int iEpisode, int iStage, int iDiff)
		{
			StageElement stageElement = null;

			// Stage 10 and beyond ends an episode. Finishing (2,10,0) opens (3,1,0) and (2,1,1);
			// at higher difficulties only the next difficulty of stage 1 is opened.
			if(iStage >= 10)
			{
				if(iDiff == 0)
				{
					OpenStage(iEpisode+1, 1, iDiff);
				}

				bool bDiffOpen = OpenStage(iEpisode, 1, iDiff+1);
				int iOpenDiff = 2;
				OpenStageInfo tblInfo = Singleton<TableManager>.instance.stagebaseTable.GetOpenStageInfo();
				// Falls back to 2 when the table gives no info, so finishing the top difficulty
				// still shows the unlock UI.
				if(tblInfo != null) { iOpenDiff = tblInfo._openDiff; }

				if(bDiffOpen || iDiff == iOpenDiff)
				{
					TSingleton<ContentsManager>.instance._inGameResultUI.ShowUnlockUI(iEpisode, iDiff);
				}
			}
			else
			{
				// Otherwise this opens the next stage at the same difficulty and returns its
				// record, new or existing; the episode-end branch returns null.
				OpenStage(iEpisode, iStage+1, iDiff);
				stageElement = GetStageInfo(iEpisode, iStage+1, iDiff);
			}

			return stageElement;
		}
	}

}
