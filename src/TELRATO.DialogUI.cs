/*
 * Shows three dialog elements: a story board that steps through a dialog group by each entry's
 * play time, a timed new-mission message, and cut-scene text that stays visible while its
 * type-writer plays. SetStoryBoard loads and orders a group, and Update advances it. Whether the
 * story board's parent object is active serves as the flag for whether a story is running.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace TELRATO
{
    public class DialogUI : MonoBehaviour
    {
        public Image			thumbnale;
        public MessageBox		storyBoard;
        public MessageBox		newMission;
        public MessageBox		cutSceneText;
        public Sprite[]			_messageIcon;
        List<DialogElem>		_StoryList;
        int						_iCurStoryIndex;
        float					_fCurStoryTime;
        float					_fNewMissionTime;

        void Start () 
        {
            storyBoard.transform.parent.gameObject.SetActive(false);
            newMission.gameObject.SetActive(false);
            cutSceneText.gameObject.SetActive(false);
        }
        
        void Update () 
        {
            UpateStory();

            if (newMission.gameObject.activeSelf == true)
            {
                _fNewMissionTime -= Time.deltaTime;
                if (0.0f >= _fNewMissionTime)
                {
                    newMission.gameObject.SetActive(false);
                }
            }

            UpdateCutSceneText();
        }

        public void SetStoryBoard(int id)
        {
            _StoryList = Singleton<TableManager>.instance.dialogMgr[id];
			if (_StoryList != null) 
			{
				//리스트 order값 순으로 정렬
				for(var i = 0; i < _StoryList.Count ; i++)
				{
					for( var j = i + 1 ; j < _StoryList.Count ; j++)
					{
						var _a = _StoryList[i];
						var _b = _StoryList[j];
						
						if(_a.Order > _b.Order)
						{
							_StoryList[i] = _b;
							_StoryList[j] = _a;
						}
					}
				}
			}
			else 
			{
				// A missing group is only logged; the board still opens, and SetStoryData shows
				// nothing.
				Debug.LogError("다이얼로그 DialogGroup Index가 없습니다. : " + id); 
			}
            
            if (storyBoard.transform.parent.gameObject.activeSelf == false)
            {
                storyBoard.transform.parent.gameObject.SetActive(true);
            }

            // Resets the timer and index so playback always begins at the first sorted entry.
            _fCurStoryTime = 0.0f;
            _iCurStoryIndex = 0;

            SetStoryData();
        }

        void UpateStory()
        {
            if (storyBoard.transform.parent.gameObject.activeSelf == false)
                return;

            _fCurStoryTime += Time.deltaTime;

			if (_StoryList != null) 
            if (_StoryList[_iCurStoryIndex].PlayTime < _fCurStoryTime)
            {
                _fCurStoryTime = 0.0f;
                _iCurStoryIndex++;

                if (_StoryList.Count > _iCurStoryIndex)
                {
                    SetStoryData();
                }
                else
                {
                    storyBoard.transform.parent.gameObject.SetActive(false);
                }
                
            }

        }

        public void CloseStoryBoard()
        {
            if (storyBoard.transform.parent.gameObject.activeSelf == true)
            {
                storyBoard.transform.parent.gameObject.SetActive(false);
            }
        }

        void SetStoryData()
        {
			if (_StoryList != null) 
			{
            storyBoard.text = Singleton<TableManager>.instance.language.GetLanguage(_StoryList[_iCurStoryIndex].CaptionIndex);
            // PortraitIndex is used directly as an index into _messageIcon.
            thumbnale.sprite = _messageIcon[_StoryList[_iCurStoryIndex].PortraitIndex];
			}
        }

        public void SetNewMission(int languageID, float time)
        {
            // Update counts this down each frame and hides the message once it reaches zero or
            // less.
            _fNewMissionTime = time;

            if (newMission.gameObject.activeSelf == false)
            {
                newMission.gameObject.SetActive(true);
            }

            string languageString = Singleton<TableManager>.instance.language.GetLanguage(languageID);
            // The same text is also written into the story board.
            storyBoard.text = languageString;
            newMission.text = languageString;
        }

        public void SetCutSceneText(int id, float fSpeed, float fStopTime)
        {
            if (false == cutSceneText.gameObject.activeSelf)
            {
                cutSceneText.SetActive(true);
            }    
            cutSceneText.text = Singleton<TableManager>.instance.language.GetLanguage(id);
            if (null != cutSceneText.typeWirte)
            {
                cutSceneText.typeWirte.Play(fSpeed, fStopTime);
            }
        }

        void UpdateCutSceneText()
        {
            // Checked every frame, so the cut-scene text hides as soon as its type-writer stops
            // playing.
            if (false == cutSceneText.typeWirte.IsPlay())
            {
                cutSceneText.SetActive(false);
            }
        }

        public bool CheckCutSceneText()
        {
            return (cutSceneText.typeWirte.IsPlay());
        }
    }
 
}
