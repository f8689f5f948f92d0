using UnityEngine;
using UnityEngine.UI;

namespace TELRATO.UI
{
    /// <summary>
    /// Wrapper of one UI panel: loads its prefab on first Show, attaches it to the UIManager canvas
    /// chosen by the name's suffix and receives the panel's input and frame calls.
    /// </summary>
    public class Base<T> where T : Panel
    {
        protected string panelName;
        protected string panelVRName;
        /// <summary>
        /// Layer under the canvas: "Default", "Popup", "Top" or "System".
        /// </summary>
        protected string layerName = "Default";
        protected T _panel;
        protected CanvasType _canvasType = CanvasType.eSSO;

        private Graphic[] _effectGraphics;
        private float[] _effectAlpha;

        public virtual bool Load()
        {
            // A loaded panel is kept; Load again does not make a second one.
            if (IsLoaded())
            {
                return true;
            }

            string name = IsVRMode() ? panelVRName : panelName;
            // A wrapper with no name for the current mode has nothing to show.
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            LoadPanel(name);
            if (_panel == null)
            {
                return false;
            }

            _panel._gameObject = _panel.gameObject;

            _canvasType = GetCanvasType(name);
            _effectGraphics = null;
            UIManager.instance.Attach(_panel, layerName, _canvasType);

            _panel._onLast = OnLast;
            _panel._onStart = Start;
            _panel._onUpdate = UpdateFromPanel;
            _panel._onLateUpdate = LateUpdateFromPanel;
            _panel._onPreRender = OnPreRenderFromPanel;
            _panel._funcOK = OnOK;
            _panel._funcOkUp = OnOkUp;
            _panel._funcBack = OnBack;
            _panel._funcHelp = OnHelp;
            _panel._funcHelpUp = OnHelpUp;
            _panel._funcPageUp = OnPageUp;
            _panel._funcPageDown = OnPageDown;
            _panel._funcSlideX = OnPageSlideX;
            _panel._funcSlideY = OnPageSlideY;
            _panel._funcSwipeX = OnSwipeX;
            _panel._funcSwipeY = OnSwipeY;

            OnLoadPanel();
            // Loading does not show: the panel stays hidden until Show. It is active while its
            // items are built in OnLoadPanel, as the prefab comes, so their components are found.
            _panel.gameObject.SetActive(false);
            return true;
        }

        protected virtual void LoadPanel(string fullPath)
        {
            _panel = Singleton<ResourceManager>.instance.LoadResource<T>(fullPath);
        }

        public virtual void OnLoadPanel()
        {
        }

        public virtual void Show()
        {
            if (IsLoaded() == false)
            {
                if (Load() == false)
                {
                    return;
                }
            }

            _panel.gameObject.SetActive(true);
            UIManager.instance.AddPanel(_panel);
            OnLast();
        }

        public virtual void Hide()
        {
            if (IsLoaded() == false)
            {
                return;
            }

            _panel.gameObject.SetActive(false);
            UIManager.instance.RemovePanel(_panel);
            // The panel now on top gets its OnLast again.
            UIManager.instance.LastEventProcess();
        }

        public virtual void Clear()
        {
        }

        public virtual void Start()
        {
        }

        public virtual void UpdateFromPanel()
        {
        }

        public virtual void LateUpdateFromPanel()
        {
        }

        public virtual void OnPreRenderFromPanel()
        {
        }

        public virtual void OnLast()
        {
        }

        public virtual bool OnOK()
        {
            return true;
        }

        public virtual bool OnOkUp()
        {
            return true;
        }

        public virtual bool OnBack()
        {
            return true;
        }

        public virtual bool OnHelp()
        {
            return true;
        }

        public virtual bool OnHelpUp()
        {
            return true;
        }

        public virtual bool OnPageUp()
        {
            return true;
        }

        public virtual bool OnPageDown()
        {
            return true;
        }

        public virtual bool OnPageSlideX(float intensity)
        {
            return true;
        }

        public virtual bool OnPageSlideY(float intensity)
        {
            return true;
        }

        public virtual bool OnSwipeX(float intensity)
        {
            return true;
        }

        public virtual bool OnSwipeY(float intensity)
        {
            return true;
        }

        /// <summary>
        /// Fades the panel: colorDelta multiplies the alpha each image and text had on the first
        /// call (1 restores it, 0 hides).
        /// </summary>
        public void UpdateEffect(float colorDelta)
        {
            if (IsLoaded() == false)
            {
                return;
            }

            if (_effectGraphics == null)
            {
                _effectGraphics = _panel.GetComponentsInChildren<Graphic>(true);
                _effectAlpha = new float[_effectGraphics.Length];
                for (int i = 0; i < _effectGraphics.Length; ++i)
                {
                    _effectAlpha[i] = _effectGraphics[i].color.a;
                }
            }

            for (int i = 0; i < _effectGraphics.Length; ++i)
            {
                if (_effectGraphics[i] != null)
                {
                    Color col = _effectGraphics[i].color;
                    col.a = colorDelta * _effectAlpha[i];
                    _effectGraphics[i].color = col;
                }
            }
        }

        public bool IsVisible()
        {
            return IsLoaded() && _panel.gameObject.activeSelf;
        }

        public bool IsLoaded()
        {
            return _panel != null;
        }

        public bool IsVRMode()
        {
            return UIManager.instance.IsVRMode();
        }

        static CanvasType GetCanvasType(string name)
        {
            if (name.EndsWith("_WS"))
            {
                return CanvasType.eWS;
            }
            if (name.EndsWith("_SSC"))
            {
                return CanvasType.eSSC;
            }
            if (name.EndsWith("_CURVED2"))
            {
                return CanvasType.eCURVED2;
            }
            if (name.EndsWith("_CURVED"))
            {
                return CanvasType.eCURVED;
            }
            if (name.EndsWith("_LOADINGUI"))
            {
                return CanvasType.eLOADINGUI;
            }
            return CanvasType.eSSO;
        }
    }
}
