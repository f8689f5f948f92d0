/*
 * Shows one mission row made of one text line per sub-mission. SetMission loads a text prefab per
 * sub-mission, stacks the lines top to bottom, gives each line to its sub-mission, moves the icon
 * onto the first line and sizes the row. SetClear swaps the icon and dims the lines.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//-----------------------------------------------------------------------------
// class
//-----------------------------------------------------------------------------
namespace TELRATO
{
    public class MissionUIItem : MonoBehaviour
    {
        //-----------------------------------------------------------------------------
        // public field (need set inspector)
        //-----------------------------------------------------------------------------

        public RectTransform _rtf;
        public Sprite _normalSprite;
        public Sprite _successSprite;
        public Image _imageIcon;
        public float _fWidth;
        public float _fHeight;

        public List<MissionUIItemText> _listMissionUIItemText = new List<MissionUIItemText>();

        //-----------------------------------------------------------------------------
        // public method
        //-----------------------------------------------------------------------------
        public void SetMission(int iIndex, Mission mission)
        {
            float fHeight = 0.0f;
            for (int index = 0; index < mission._listSubMission.Count; ++index)
            {
                // A failed load, or a prefab without MissionUIItemText, skips that sub-mission.
                // The text list can therefore be shorter than the sub-mission list.
                GameObject go = Singleton<ResourceManager>.instance.LoadResource<GameObject>("UI/MissionUIItemText", true, true);
                if (null != go)
                {
                    go.transform.SetParent(_rtf);
                    go.transform.localScale = Vector3.one;
                    MissionUIItemText missionUIItemText = go.GetComponent<MissionUIItemText>();
                    if (null != missionUIItemText)
                    {
                        missionUIItemText._rtf.anchoredPosition = new Vector2(0f, -fHeight);
                        _listMissionUIItemText.Add(missionUIItemText);
                        mission._listSubMission[index].SetMissionUIItemText(missionUIItemText);

                        // Offsets build up from each line's stored height, so every line sits
                        // directly below the previous one.
                        fHeight += missionUIItemText._fHeight;
                    }
                }
            }

            if (_listMissionUIItemText.Count > 0)
            {
                // The icon is reparented to the first line's text at x -5, so it follows that
                // line.
                _imageIcon.transform.SetParent(_listMissionUIItemText[0]._text.transform);
                _imageIcon.rectTransform.anchoredPosition = new Vector2(-5f, 0f);
            }

            UpdateLayout();
        }

        /// <summary>
        /// Stores the widest line and the total height, which MissionUI reads when stacking rows.
        /// Only the height is applied to this rect.
        /// </summary>
        public void UpdateLayout()
        {
            float fMaxWidth = 0.0f;
            float fHeight = 0.0f;
            for (int index=0; index<_listMissionUIItemText.Count; ++index)
            {
                if (fMaxWidth < _listMissionUIItemText[index]._fWidth)
                {
                    fMaxWidth = _listMissionUIItemText[index]._fWidth;
                }
                fHeight += _listMissionUIItemText[index]._fHeight;
            }

            _fWidth = fMaxWidth;
            _fHeight = fHeight;
            Vector2 v = _rtf.sizeDelta;
            v.y = _fHeight;
            _rtf.sizeDelta = v;
        }

        /// <summary>
        /// Clearing sets every line to white at half alpha, replacing its earlier colour.
        /// Un-clearing restores only the icon sprite.
        /// </summary>
        public void SetClear(bool bClear)
        {
            if (bClear)
            {
                _imageIcon.sprite = _successSprite;
                for (int index = 0; index < _listMissionUIItemText.Count; ++index)
                {
                    _listMissionUIItemText[index]._text.color = new Color(1f, 1f, 1f, 0.5f);
                }
            }
            else
            {
                _imageIcon.sprite = _normalSprite;
            }
        }
    }
}
