/*
 * Mode chooser. Awake binds the first two item slots to campaign and pvp and forwards the choice
 * through _onSelectMode. Set fills one slot's texts by index, and the two animation methods play
 * show and hide on the shared UIAnimationCurve. _item needs at least two entries, each carrying a
 * Button component.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class Panel_ModeSelectMenu : TELRATO.UI.Panel   
	{
		[Serializable]
		public class Inspactor
		{
			public Item_ModeSelectSlot[] _item;
			
			public UIAnimationCurve _aniCurve;
		}
		
		public System.Action<EKindOfMode> _onSelectMode;
		
		[SerializeField]
		private Inspactor _inspactor = new Inspactor();	
		
		//===============================================================
		public override void Awake()
		{
			base.Awake();
			
			/* Button Event */
			_inspactor._item[0].GetComponent<Button>().onClick.AddListener( () => OnSelectMode(EKindOfMode.campaign) );
			_inspactor._item[1].GetComponent<Button>().onClick.AddListener( () => OnSelectMode(EKindOfMode.pvp) );
		}
		
		private void OnSelectMode(EKindOfMode mode)
		{
			_onSelectMode(mode);
		}
		
		//===============================================================
		// 0:Campaign, 1:pvp
		public void Set(int index, string modeName, string title1, string title2, string title3, string info1, string info2, string info3)
		{
			_inspactor._item[index].Set(modeName, title1, title2, title3, info1, info2, info3);
		}
		
		//===============================================================
		public void ShowAniPlay()
		{
			_inspactor._aniCurve.Play((int)EAnimaState.Show, null);
		}
		
		public void HideAniPlay(System.Action endAction)
		{
			// Show passes no end callback, while hide hands the caller's action to the animation.
			_inspactor._aniCurve.Play((int)EAnimaState.Hide, endAction);
		}		
	}
}
