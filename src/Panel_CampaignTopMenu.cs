/*
 * Top bar of the campaign screens. Awake routes the back button to _onBackBtn and routes the
 * hangar, tree and module buttons to _onMarkBtn, each with a fixed EGameMode.
 * SetCampaignTopMenuInfo writes currency amounts into NumberText fields. Both callbacks are
 * invoked without a null check, so they need to be assigned before the first click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class Panel_CampaignTopMenu : TELRATO.UI.Panel  
	{
		[System.Serializable]
		public class Inspactor
		{
			[Header("[Button]")]
			public Button _back;
			public Button _hangar;
			public Button _tree;
			public Button _module;
			
			// [Text]
			[Header("[Text]")]
			public NumberText _tokenText;
			public NumberText _goldText; // Gold
			public NumberText _dollerText; // Doller
		}
		
		public System.Action _onBackBtn;
		public System.Action<EGameMode> _onMarkBtn;
		
		[SerializeField] 
		private Inspactor _inspactor = new Inspactor();
		
		//===============================================================
		public override void Awake()
		{
			base.Awake();
			
			/* Button Event */
			_inspactor._hangar.onClick.AddListener(OnHangarBtn);
			_inspactor._tree.onClick.AddListener(OnTreeBtn);
			_inspactor._module.onClick.AddListener(OnModuleBtn);
			_inspactor._back.onClick.AddListener(OnBackBtn);
		}
		
		public void SetCampaignTopMenuInfo(int seToken, int gold, int dollar)
		{			
			/* Set Info */
			_inspactor._goldText.Number(gold);
			_inspactor._dollerText.Number(dollar);
		}
		
		private void OnBackBtn()
		{
			_onBackBtn();
		}
		
		private void OnModuleBtn()
		{
			// Each mark button maps to exactly one mode (module, gunshipTree or hangarMode), so a
			// single _onMarkBtn listener tells them apart by the enum value.
			_onMarkBtn(EGameMode.module);
		}
		
		private void OnTreeBtn()
		{
			_onMarkBtn(EGameMode.gunshipTree);
		}
		
		private void OnHangarBtn()
		{
			_onMarkBtn(EGameMode.hangarMode);
		}
	}
}
