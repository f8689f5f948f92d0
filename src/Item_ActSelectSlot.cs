/*
 * Shows one act entry with an act button and a row of difficulty buttons. The act button reveals
 * and starts the difficulty animation, and a difficulty button calls _onSelectAct with the stored
 * act index and its own position. The owner must set the index and assign the callback before any
 * difficulty click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class Item_ActSelectSlot : MonoBehaviour
	{
		public Action<int,int> _onSelectAct;
		[SerializeField]
		Inspactor _inspactor = new Inspactor();
		int _actIndex;
		
		void Start ()
		{
			for (int i = 0; i < _inspactor._difficultyButton.Length; i++) {
				// Copied per iteration because the lambda would otherwise share the loop variable,
				// and every button would report the final count.
				var num = i;
				_inspactor._difficultyButton[i].onClick.AddListener(() => _onSelectAct(_actIndex,num));
			}
			_inspactor._actButton.onClick.AddListener(ActAniPlay);
		}
		void ActAniPlay()
		{
			_inspactor._ani.gameObject.SetActive(true);
			_inspactor._ani.OnStart(0.0f);
		}
		public void SetActSelectSlot(int openDifficulty)
		{
			//액타입장 가능한가
			if (openDifficulty < 0) {
				_inspactor._actButton.interactable = false;
				//난이도 선택 불가능
				for (int i = 0; i < _inspactor._difficultyButton.Length; i++) {
					_inspactor._difficultyButton[i].interactable = false;
				}
			} else {
				//액타입장 가능하면
				_inspactor._actButton.interactable = true;
				//난이도 선택시 해당 오픈되어있는 난이도만 선택 가능하게
				for (int i = 0; i < _inspactor._difficultyButton.Length; i++) {
					// Open levels run from 0 through openDifficulty, so a value of 1 enables
					// buttons 0 and 1 and disables the rest.
					if (openDifficulty >= i)
					{
						_inspactor._difficultyButton[i].interactable = true;
					}else{
						_inspactor._difficultyButton[i].interactable = false;
					}
				}
			}
		}
		public void SetActIndex(int actIndex) { _actIndex = actIndex; }
		public void SetDifficultyHide(){ _inspactor._ani.gameObject.SetActive(false); }
		[Serializable]
		public class Inspactor
		{
			public Button _actButton;
			public Button[] _difficultyButton;
			public AnimationEventer _ani;
		}
	}
}
