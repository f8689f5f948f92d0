/*
 * A consent panel with two agreement toggles, two description views and a join button. Awake
 * forwards every toggle change and button click to an optional public callback, skipping any that
 * are null. The owner drives the UI back through InitAllow, ActiveJoin and the three Set view
 * switches. Each switch leaves exactly one of the main, first-description and second-description
 * objects active.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TELRATO.UI;

namespace TELRATO
{
    public class Panel_Eula : Panel
    {
        [Serializable]
        public class Inspactor
        {
            /// <summary>
            /// Agreement toggles. Each new value is passed to _onAllow1 or _onAllow2.
            /// </summary>
            public Toggle _allow1;
            public Toggle _allow2;

            /// <summary>
            /// The panel itself only reports clicks on these buttons. Switching views is left to
            /// the callback code, using SetMain, SetDesc1 and SetDesc2.
            /// </summary>
            public Button _desc1;
            public Button _desc1OK;
            public Button _desc2;
            public Button _desc2OK;

            public Button _join;

            public GameObject _mainObj;
            public GameObject _desc1Obj;
            public GameObject _desc2Obj;


        }

        [SerializeField]
        Inspactor _inspactor = new Inspactor();

        /// <summary>
        /// Set by the owning code. The two Action&lt;bool&gt; callbacks receive the toggle's new
        /// state.
        /// </summary>
        [Header("Panel_Eula")]
        public Action<bool> _onAllow1;
        public Action<bool> _onAllow2;

        public Action _onDesc1;
        public Action _onDesc2;

        public Action _onDesc1Ok;
        public Action _onDesc2Ok;

        public Action _onJoin;

        public override void Awake()
        {
            base.Awake();

            // Each listener reads its callback field at click time, so a callback assigned after
            // Awake still takes effect.
            _inspactor._allow1.onValueChanged.AddListener((on) =>
            {
                if(this._onAllow1 != null)
                {
                    this._onAllow1(on);
                }
            });

            _inspactor._allow2.onValueChanged.AddListener((on) =>
            {
                if (this._onAllow2 != null)
                {
                    this._onAllow2(on);
                }
            });

            _inspactor._desc1.onClick.AddListener(() =>
            {
                if (this._onDesc1 != null)
                {
                    this._onDesc1();
                }
            });

            _inspactor._desc2.onClick.AddListener(() =>
            {
                if (this._onDesc2 != null)
                {
                    this._onDesc2();
                }
            });

            _inspactor._desc1OK.onClick.AddListener(() =>
            {
                if (this._onDesc1Ok != null)
                {
                    this._onDesc1Ok();
                }
            });

            _inspactor._desc2OK.onClick.AddListener(() =>
            {
                if (this._onDesc2Ok != null)
                {
                    this._onDesc2Ok();
                }
            });

            _inspactor._join.onClick.AddListener(() =>
            {
                if (this._onJoin != null)
                {
                    this._onJoin();
                }
            });
        }

        /// <summary>
        /// Assigning isOn raises onValueChanged when the value actually changes, so a toggle that
        /// was on reports false to its callback here.
        /// </summary>
        public void InitAllow()
        {
            _inspactor._allow1.isOn = false;
            _inspactor._allow2.isOn = false;
        }

        public void ActiveJoin(bool active)
        {
            _inspactor._join.interactable = active;
        }

        /// <summary>
        /// Each switch sets all three objects, so the result does not depend on which view was
        /// showing before.
        /// </summary>
        public void SetMain()
        {
            _inspactor._mainObj.SetActive(true);
            _inspactor._desc1Obj.SetActive(false);
            _inspactor._desc2Obj.SetActive(false);
        }

        public void SetDesc1()
        {
            _inspactor._mainObj.SetActive(false);
            _inspactor._desc1Obj.SetActive(true);
            _inspactor._desc2Obj.SetActive(false);
        }

        public void SetDesc2()
        {
            _inspactor._mainObj.SetActive(false);
            _inspactor._desc1Obj.SetActive(false);
            _inspactor._desc2Obj.SetActive(true);
        }



    }
}
