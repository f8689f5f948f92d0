/*
 * Drives a floating health and shield bar for one unit. SetUnit picks the bar colour by team,
 * sizes the bars from the unit's bar lengths, then places the bar and fills it. If the unit is
 * null, dead or has a zero bar length, the bar is hidden instead. SetVisible switches the three
 * images together and does nothing when the state is unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class TargetHpUI : MonoBehaviour
    {
        public Image    Hp;
        public Image    HpBg;
        public Image    Shield;

        [SerializeField]
        private Unit    _unit;
        private GameObject _cachedGameObject;
        private RectTransform _cachedTransform;

        [SerializeField]
        private Color   Team1 = new Color();
        [SerializeField]
        private Color   Team2 = new Color();

        bool            _visible = true;

        /// <summary>
        /// _visible starts as true, so this call really hides the images instead of returning early
        /// in SetVisible.
        /// </summary>
        void Awake()
        {
            _cachedGameObject = gameObject;
            _cachedTransform = _cachedGameObject.GetComponent<RectTransform>();

            SetVisible(false);
        }

        public Unit GetUnit()
        {
            return _unit;
        }
        public void SetUnit(Unit unit)
        {
            _unit = unit;
            if (null == _unit || _unit.death == true)
            {
                SetVisible(false);
                return;
            }

            var npUnit = (NonPlayerUnit)unit;
            if (npUnit.HpBarLength == 0)
            {
                // Recursing with null clears the stored unit as well as hiding the bar.
                SetUnit(null);
                return;
            }

            //디폴트로 Team2의 색을 칠하며, 이벤트 보호들은 Team1에 속한다.
            Color c = Team2;
            if (null != GameManager.Player && _unit.teamEnum == GameManager.Player.teamEnum)
            {
                c = Team1;
            }

            Hp.color = c;
            // The background is 1.08 times the bar's width and 1.8 times its height. With
            // HpBarLength 100 and a bar height of 10 it becomes 108 by 18. The shield uses
            // SpBarLength for its width and the bar's height.
            Hp.rectTransform.sizeDelta = new Vector2(npUnit.HpBarLength,
                Hp.rectTransform.sizeDelta.y);
            // HpBg 추가 처리 
            HpBg.rectTransform.sizeDelta = new Vector2(npUnit.HpBarLength * 1.08f,
                Hp.rectTransform.sizeDelta.y * 1.8f);

            Shield.rectTransform.sizeDelta = new Vector2(npUnit.SpBarLength,
                Hp.rectTransform.sizeDelta.y);
            
            
            OnUpdateTransform();
            OnUpdateUI();
        }

        private void OnUpdateTransform()
        {
            if (null == _unit) return;
            if (null == _cachedTransform) return;

            //wait 'til host player is ready
            if (null == GameManager.Player || null == GameManager.Player.transform) return;

            // Turns the bar toward the player's transform, then anchors it at the unit's position
            // shifted by HPOffset. A train that has an HPOffsetObject uses that object's position
            // instead.
            _cachedTransform.LookAt(GameManager.Player.transform);
            Vector3 pos = Vector3.zero;

            if (EUnitType.Train == _unit.UnitType && null != _unit.HPOffsetObject)
                pos = _unit.HPOffsetObject.position;
            else
                pos = _unit.transform.position;

            pos += _unit.HPOffset;

            _cachedTransform.anchoredPosition3D = pos;    
        }

        private void OnUpdateUI()
        {
            // Image.fillAmount is clamped to 0..1, so each rate shows as the filled share of its
            // bar.
            Hp.fillAmount = _unit.hpRate;
            Shield.fillAmount = _unit.ShieldRate;
        }

        public void SetVisible(bool value)
        {
            if (_visible == value)
                return;
            _visible = value;

            Hp.gameObject.SetActive(value);
            HpBg.gameObject.SetActive(value);
            Shield.gameObject.SetActive(value);
        }
    }
}
