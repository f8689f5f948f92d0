/*
 * Declares a reward item view made of icon and background images, and a singleton reward panel
 * with a dollar label, reward sprites and colours, an item prefab and a layer for the items.
 */
using UnityEngine;
using System.Collections;  using System.Collections.Generic;
using UnityEngine.UI;

using TELRATO;

namespace TELRATO
{
	public class MissionBriefingRewardItem : MonoBehaviour
	{
		public Image itemIcon;
		public Image itemBack;
	}

	public class MissionBriefingRewardUI : Singleton<MissionBriefingRewardUI>
	{
		public Text rewardDollar;

		public Sprite[] rewardIcons;
		public Sprite[] rewardBack;
		public Color[] rewardIconColors;
		public GameObject itemPrefab;

		public RectTransform itemLayer;

		protected MissionBriefingRewardUI()
		{
		}

		void Start()
		{

		}

		void Update()
		{

		}
	}
}
