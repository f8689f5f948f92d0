/*
 * Manages a fixed set of UI canvases: a screen-space overlay, a screen-space camera canvas, a
 * world-space canvas, two curved canvases, a loading canvas, a depth-offset canvas and a root
 * object. It parents panels onto these canvases, shows or hides named layer children inside them,
 * and passes input events down an ordered stack of panels. Awake applies the canvas use flags to
 * the canvases; when an instance already exists, it moves this copy's canvas children into that
 * instance and destroys itself. SetPlatformType switches the flags, the UI mode and the enabled
 * input module and raycaster pair, then applies the canvases again. Raycast combines the
 * world-canvas raycaster with the Daydream curved raycasters.
 */
#define LOG_CRITICAL

using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;

namespace TELRATO
{
    /// <summary>
    /// Singleton whose shared instance is created on first access through InstanceHelper with the
    /// "Common/UIMgr" path; all registered panels and canvases are reached through that instance.
    /// </summary>
    public class UIManager : PrefabSingleton<UIManager>
    {
        [SerializeField]
        private Canvas _ssoCanvas;
        [SerializeField]
        private Canvas _sscCanvas;
        [SerializeField]
        public Camera _sscCamera;
        [SerializeField]
        private Canvas _wcCanvas;
        [SerializeField]
        private GameObject _fsscCanvas;
        [SerializeField]
        private GameObject _canvasRoot;
        [SerializeField]
        private Canvas _wcCurvedCanvas;
        [SerializeField]
        private Canvas _wcCurvedCanvas2;
        [SerializeField]
        private Canvas _wcLoadingUICanvas;
        [SerializeField]
        private CanvasScaler _sscScaler;
        [SerializeField]
        private UnityEngine.EventSystems.EventSystem _eventSystem;
        [SerializeField]
        public UI.Resources _uiResources;
        [SerializeField]
        public bool _sscUse = false;
        [SerializeField]
        public bool _wcUse = false;
        [SerializeField]
        public GameObject _cursor;
        [SerializeField]
        private UI.EMode _uiMode = UI.EMode.Mobile;
        [SerializeField]
        public float _fsscDepth = 0.3f;
        /// <summary>
        /// Set true only by the Daydream branch of SetPlatformType; while true, ShowCursor returns
        /// without touching _cursor.
        /// </summary>
        private bool dontUseCenterCoursor = false;

        [SerializeField]
        public bool _ssoUse = true;
        [SerializeField]
        List<UI.Panel> _panels = new List<UI.Panel>();

        /// <summary>
        /// Assigned only in the GearVR and Daydream branches of SetPlatformType; Raycast calls it
        /// without a null check, so one of those platforms must be set before raycasting.
        /// </summary>
        UnityEngine.EventSystems.BaseRaycaster _wcGraphicRaycaster;
        public UnityEngine.EventSystems.BaseRaycaster _curvedGraphicRaycaster;
        public UnityEngine.EventSystems.BaseRaycaster _curved2GraphicRaycaster;
        public bool _on = false;

        /// <summary>
        /// Groups the input module and raycaster that SetPlatformType enables for GearVR and
        /// disables for Daydream.
        /// </summary>
        [Serializable]
        private class GearVRPref
        {
            public UnityEngine.EventSystems.OVRInputModule InputModule = null;
            public OVRRaycaster Raycaster = null;
        }
        /// <summary>
        /// Groups the Daydream pointer module, flat raycaster and the two curved-canvas raycasters;
        /// PauseCommandTime is returned as is by the PauseCommandTime method.
        /// </summary>
        [Serializable]
        private class GoogleVRPref
        {
            public GvrPointerInputModule InputModule = null;
            public GvrPointerGraphicRaycaster Raycaster = null;
            public DaydreamRaycaster CurvedRaycaster01;
            public DaydreamRaycaster CurvedRaycaster02;
            public float PauseCommandTime = 2.0f;
        }
        [SerializeField]
        private GoogleVRPref _Daydream = new GoogleVRPref();
        [SerializeField]
        private GearVRPref _GearVR = new GearVRPref();

        /// <summary>
        /// Runs UpdateCanvasType first so this copy's canvases match its own flags. If an instance
        /// already exists, its children are merged into that instance before the object is
        /// destroyed, because anything still parented here is destroyed with it.
        /// </summary>
        void Awake()
        {
            UpdateCanvasType();

            if(IsExist())
            {
                CanvasMode(instance, this);
                GameObject.DestroyObject(this.gameObject);
            }
        }
        void Start()
        {
            SetWorldCanvasOrderInLayer(0);
        }
        /// <summary>
        /// Sets the world-space canvas sortingOrder; Start calls it with 0.
        /// </summary>
        public void SetWorldCanvasOrderInLayer(int layer)
        {
            _wcCanvas.sortingOrder = layer;
        }
        /// <summary>
        /// Searches each of six containers (overlay, camera, world, root and both curved canvases)
        /// for a child found by layerName and sets every match active or inactive. The loading
        /// canvas and the depth-offset canvas are not searched, and a missing layer is skipped
        /// silently.
        /// </summary>
        public void SetVisibleLayer(bool visible, UI.CanvasType canvasType, string layerName)
        {
            Transform layer_SSSO = _ssoCanvas.transform.FindChild(layerName);
            if (layer_SSSO != null)
            {
                layer_SSSO.gameObject.SetActive(visible);
            }
            Transform layer_SSC = _sscCanvas.transform.FindChild(layerName);
            if (layer_SSC != null)
            {
                layer_SSC.gameObject.SetActive(visible);
            }
            Transform layer_WS = _wcCanvas.transform.FindChild(layerName);
            if (layer_WS != null)
            {
                layer_WS.gameObject.SetActive(visible);
            }
            Transform layer_Canvas = _canvasRoot.transform.FindChild(layerName);
            if (layer_Canvas != null)
            {
                layer_Canvas.gameObject.SetActive(visible);
            }
            Transform layer_Curved = _wcCurvedCanvas.transform.FindChild(layerName);
            if (layer_Curved != null)
            {
                layer_Curved.gameObject.SetActive(visible);
            }
            Transform layer_Curved2 = _wcCurvedCanvas2.transform.FindChild(layerName);
            if (layer_Curved2 != null)
            {
                layer_Curved2.gameObject.SetActive(visible);
            }
        }
        /// <summary>
        /// Reads activeSelf of the named layer in the one container chosen by canvasType. It
        /// returns false when the layer is not found. eFSSC, eLOADINGUI and any other type fall
        /// through to the error log and also return false.
        /// </summary>
        public bool GetVisibleLayer(UI.CanvasType canvasType, string layerName)
        {
            if (canvasType == UI.CanvasType.eSSO)
            {
                Transform layer_SSSO = _ssoCanvas.transform.FindChild(layerName);
                if (layer_SSSO != null)
                {
                    return layer_SSSO.gameObject.activeSelf;
                }
            }
            else if (canvasType == UI.CanvasType.eSSC)
            {
                Transform layer_SSC = _sscCanvas.transform.FindChild(layerName);
                if (layer_SSC != null)
                {
                    return layer_SSC.gameObject.activeSelf;
                }
            }
            else if (canvasType == UI.CanvasType.eWS)
            {
                Transform layer_WS = _wcCanvas.transform.FindChild(layerName);
                if (layer_WS != null)
                {
                    return layer_WS.gameObject.activeSelf;
                }

            }
            else if (canvasType == UI.CanvasType.eCanvas)
            {
                Transform layer = _canvasRoot.transform.FindChild(layerName);
                if (layer != null)
                {
                    return layer.gameObject.activeSelf;
                }
    
            }
            else if (canvasType == UI.CanvasType.eCURVED)
            {
                Transform layer = _wcCurvedCanvas.transform.FindChild(layerName);
                if (layer != null)
                {
                    return layer.gameObject.activeSelf;
                }
            }
            else if (canvasType == UI.CanvasType.eCURVED2)
            {
                Transform layer = _wcCurvedCanvas2.transform.FindChild(layerName);
                if (layer != null)
                {
                    return layer.gameObject.activeSelf;
                }

            }
            else
            {
                Debug.LogError("타입 에러");
            }
            return false;
        }

        /// <summary>
        /// Moves the children of the loaded manager's overlay, camera and world canvases under the
        /// current manager's matching canvases. Each pass takes GetChild(0) because SetParent
        /// removes that child from the source and shifts the next one to index 0. With 3 children,
        /// three passes each take index 0 and the source ends empty. Children of the curved,
        /// loading and root containers are not moved.
        /// </summary>
        void CanvasMode(UIManager currUIMgr, UIManager loadUIMgr)
        {
            // The count is captured before the loop because childCount shrinks as each child is
            // reparented.
            int _ssosize = loadUIMgr._ssoCanvas.transform.childCount;
            for (int i = 0; i < _ssosize; ++i)
            {
                loadUIMgr._ssoCanvas.transform.GetChild(0).SetParent(currUIMgr._ssoCanvas.transform);
            }
    

            // Awake passes this as loadUIMgr, so in that call this count is the source canvas's
            // child count.
            int _sscsize = _sscCanvas.transform.childCount;
            for (int i = 0; i < _sscsize; ++i)
            {
                loadUIMgr._sscCanvas.transform.GetChild(0).SetParent(currUIMgr._sscCanvas.transform);
            }

            int _wcsize = _wcCanvas.transform.childCount;
            for (int i = 0; i < _wcsize; ++i)
            {
                loadUIMgr._wcCanvas.transform.GetChild(0).SetParent(currUIMgr._wcCanvas.transform);
            }

        }

        //데이 드림
        //기어VR
        public void SetPlatformType(Framework.Platform platform)
        {
            switch (platform)
            {
                // Mobile uses only the overlay canvas. It leaves the VR input modules, the
                // raycasters and _wcGraphicRaycaster unchanged.
                case Framework.Platform.Mobile:
                    SetUIMode(UI.EMode.Mobile);
                    _ssoUse = true;
                    _sscUse = false;
                    _wcUse = false;
                    break;
                // GearVR uses the camera and world canvases, hides the first curved canvas,
                // enables only the GearVR module and raycaster, and keeps the center cursor
                // available.
                case Framework.Platform.GearVR:
                    SetUIMode(UI.EMode.VR);
                    _ssoUse = false;
                    _sscUse = true;
                    _wcUse = true;
                    _wcCurvedCanvas.gameObject.SetActive(false);
                    _Daydream.InputModule.enabled = false;
                    _Daydream.Raycaster.enabled = false;
                    _GearVR.InputModule.enabled = true;
                    _GearVR.Raycaster.enabled = true;
                    _wcGraphicRaycaster = _GearVR.Raycaster;
                    dontUseCenterCoursor = false;

                    break;
                // Daydream shows the first curved canvas, enables only the Daydream module and
                // flat raycaster, and makes that raycaster the one Raycast queries first.
                case Framework.Platform.Daydream:
                    SetUIMode(UI.EMode.VR);
                    _ssoUse = false;
                    _sscUse = true;
                    _wcUse = true;
                    _wcCurvedCanvas.gameObject.SetActive(true);

                    _GearVR.InputModule.enabled = false;
                    _GearVR.Raycaster.enabled = false;
                    _Daydream.InputModule.enabled = true;
                    _Daydream.Raycaster.enabled = true;
                    _wcGraphicRaycaster = _Daydream.Raycaster;

                    // The center cursor is hidden here, and the flag keeps ShowCursor from turning
                    // it back on.
                    dontUseCenterCoursor = true;
                    _cursor.SetActive(false);

                    break;
            }

            // Applies the updated flags to the canvas objects; without this, changes to the flags
            // do not show on the canvases.
            UpdateCanvasType();
        }

        /// <summary>
        /// Invokes the _onLast callback of the topmost active panel, if there is one and the
        /// callback is set.
        /// </summary>
        public void LastEventProcess()
        {
            UI.Panel last_panel = FindLastPanel();
            if (last_panel != null && last_panel._onLast != null)
            {
                last_panel._onLast();
            }
        }

        /// <summary>
        /// Returns the highest-index panel whose own active flag is set. It ignores parent
        /// activity, so a panel under a hidden layer can still be returned. For [A active, B
        /// inactive], it returns A. An empty list or no active panel gives null.
        /// </summary>
        public UI.Panel FindLastPanel()
        {
            if (_panels.Count == 0)
            {
    
                return null;
            }
            for (int i = _panels.Count - 1; i >= 0; --i)
            {
                if (_panels[i].gameObject.activeSelf)
                {
                    return _panels[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Activates the overlay, camera canvas, its camera and the world canvas from the three use
        /// flags. It places the depth-offset canvas at z = _fsscDepth (0.3 by default) in local
        /// space. The curved and loading canvases are not toggled here.
        /// </summary>
        public void UpdateCanvasType()
        {
            _ssoCanvas.gameObject.SetActive(_ssoUse);
            _sscCanvas.gameObject.SetActive(_sscUse);
            _sscCamera.gameObject.SetActive(_sscUse);
            _wcCanvas.gameObject.SetActive(_wcUse);
            _fsscCanvas.gameObject.transform.localPosition = new Vector3(0, 0, _fsscDepth);
        }

        public void SetUIMode(UI.EMode uiMode)
        {
            _uiMode = uiMode;
        }
        /// <summary>
        /// True only when the mode stored by SetUIMode is VR; SetPlatformType sets VR for GearVR
        /// and Daydream.
        /// </summary>
        public bool IsVRMode()
        {
            return (_uiMode == UI.EMode.VR) ? true : false;
        }

        /// <summary>
        /// Parents the panel under the container chosen by canvasType, or under that container's
        /// child named layerName when one exists, falling back to the container itself. It then
        /// gives the panel the container's RectTransform. An unknown type logs an error and passes
        /// a null RectTransform to the panel.
        /// </summary>
        public void Attach(UI.Panel panel, string layerName, TELRATO.UI.CanvasType canvasType)
        {
            RectTransform canvasRtf = null;
            Transform parent = null;
            Transform tmp = null;
            if (canvasType == UI.CanvasType.eSSO)
            {
                parent = _ssoCanvas.transform;
                tmp = parent.FindChild(layerName);
                if (tmp != null)
                {
                    parent = tmp;
                }
                Utility.SetParent(panel.gameObject, parent, true);
                canvasRtf = _ssoCanvas.GetComponent<RectTransform>();
            }
            else if (canvasType == UI.CanvasType.eSSC)
            {
                parent = _sscCanvas.transform;
                tmp = parent.FindChild(layerName);
                if (tmp != null)
                {
                    parent = tmp;
                }
                Utility.SetParent(panel.gameObject, parent, true);
                canvasRtf = _sscCanvas.GetComponent<RectTransform>();  
            }
            else if (canvasType == UI.CanvasType.eWS)
            {
                parent = _wcCanvas.transform;
                tmp = parent.FindChild(layerName);
                if (tmp != null)
                {
                    parent = tmp;
                }
                Utility.SetParent(panel.gameObject, parent, true);
                canvasRtf = _wcCanvas.GetComponent<RectTransform>();
            }
            else if (canvasType == UI.CanvasType.eFSSC)
            {
                parent = _fsscCanvas.transform;
                tmp = parent.FindChild(layerName);
                if (tmp != null)
                {
                    parent = tmp;
                }
                Utility.SetParent(panel.gameObject, parent, true);
                canvasRtf = _fsscCanvas.GetComponent<RectTransform>(); 
            }
            else if (canvasType == UI.CanvasType.eCanvas)
            {
                parent = _canvasRoot.transform;
                tmp = parent.FindChild(layerName);
                if (tmp != null)
                {
                    parent = tmp;
                }
                Utility.SetParent(panel.gameObject, parent, true);
                canvasRtf = _canvasRoot.GetComponent<RectTransform>();

                // Only the eCanvas branch reads the panel's RectTransform and builds a Rect from
                // the root's rect values.
                RectTransform panelRTR = panel.gameObject.GetComponent<RectTransform>();

                Rect rect = panelRTR.rect;
                rect.Set(canvasRtf.rect.x, canvasRtf.rect.y, canvasRtf.rect.width, canvasRtf.rect.height);
    
            }
            else if (canvasType == UI.CanvasType.eCURVED)
            {
                parent = _wcCurvedCanvas.transform;
                tmp = parent.FindChild(layerName);
                if (tmp != null)
                {
                    parent = tmp;
                }
                Utility.SetParent(panel.gameObject, parent, true);
                canvasRtf = _wcCurvedCanvas.GetComponent<RectTransform>();
            }
            else if (canvasType == UI.CanvasType.eCURVED2)
            {
                parent = _wcCurvedCanvas2.transform;
                tmp = parent.FindChild(layerName);
                if (tmp != null)
                {
                    parent = tmp;
                }
                Utility.SetParent(panel.gameObject, parent, true);
                canvasRtf = _wcCurvedCanvas2.GetComponent<RectTransform>();
            }
            else if (canvasType == UI.CanvasType.eLOADINGUI)
            {
                parent = _wcLoadingUICanvas.transform;
                tmp = parent.FindChild(layerName);
                if (tmp != null)
                {
                    parent = tmp;
                }
                Utility.SetParent(panel.gameObject, parent, true);
                canvasRtf = _wcLoadingUICanvas.GetComponent<RectTransform>();
            }
            else
            {
                Debug.LogError("타입 에러");
            }
            panel.SetCanvasRectTransform(canvasRtf);
        }
        public CanvasScaler GetSSCScaler()
        {
            return _sscScaler;
        }

        /// <summary>
        /// A new panel is appended and becomes the topmost; a panel already registered is moved to
        /// the top by LastPanel, so the list holds no duplicates.
        /// </summary>
        public void AddPanel(UI.Panel panel)
        {
            if(_panels.Contains(panel) == false)
            {
                _panels.Add(panel);
            }
            else
            {
                LastPanel(panel);
            }
        }
        /// <summary>
        /// Removes the panel if registered; otherwise nothing happens.
        /// </summary>
        public void RemovePanel(UI.Panel panel)
        {
            if (_panels.Contains(panel) == true)
            {
                _panels.Remove(panel);
            }
        }
        /// <summary>
        /// Moves or inserts the panel to index 0, the bottom of the stack, so it is reached last by
        /// the input handlers.
        /// </summary>
        public void FirstPanel(UI.Panel panel)
        {
            if (_panels.Contains(panel))
            {
                _panels.Remove(panel);
            }
            _panels.Insert(0, panel);
        }
        /// <summary>
        /// Moves the panel to the top. For [A, B, C], LastPanel(A) removes A and appends it, giving
        /// [B, C, A]. Inserting at Count is the same as appending, so both branches add at the end.
        /// </summary>
        public void LastPanel(UI.Panel panel)
        {
            if (_panels.Contains(panel))
            {
                _panels.Remove(panel);
            }
            if (_panels.Count == 0)
            {
                _panels.Add(panel);
            }
            else
            {
                _panels.Insert(_panels.Count, panel);
            }
        }

        /// <summary>
        /// Offers the OK press to active panels from the top down. A panel that returns false
        /// consumes it: the click sound plays and dispatch stops. If every active panel returns
        /// true, the loop ends with no sound. Activity here is the panel's own flag (activeSelf).
        /// </summary>
        public void OnOk()
        {
            for (int i = _panels.Count - 1; i >= 0; --i)
            {
                if (_panels[i].gameObject.activeSelf == true)
                {
                    if (_panels[i].OnOK() == false)
                    {
                        _uiResources._click.Play();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Same top-down dispatch for OK release; a false return stops the loop without a sound.
        /// </summary>
        public void OnOkUp()
        {
            for (int i = _panels.Count - 1; i >= 0; --i)
            {
                if (_panels[i].gameObject.activeSelf == true)
                {
                    if (_panels[i].OnOkUp() == false)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Top-down dispatch of the help press, checking activeSelf; a false return stops it.
        /// </summary>
        public void OnHelp()
        {
            for (int i = _panels.Count - 1; i >= 0; --i)
            {
                if (_panels[i].gameObject.activeSelf == true)
                {
                    if (_panels[i].OnHelp() == false)
                    {
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Top-down dispatch of the help release with the same stop rule.
        /// </summary>
        public void OnHelpUp()
        {
            for (int i = _panels.Count - 1; i >= 0; --i)
            {
                if (_panels[i].gameObject.activeSelf == true)
                {
                    if (_panels[i].OnHelpUp() == false)
                    {
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// The paging, slide, swipe and back handlers test activeInHierarchy instead. A panel is
        /// skipped when any parent is inactive, for example a layer hidden by SetVisibleLayer.
        /// </summary>
        public void OnPageDown()
        {
            for (int i = _panels.Count - 1; i >= 0; --i)
            {
                if (_panels[i].gameObject.activeInHierarchy == true)
                {
                    if (_panels[i].OnPageDown() == false)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Page-up counterpart of OnPageDown with the same hierarchy test and stop rule.
        /// </summary>
        public void OnPageUp()
        {
            for (int i = _panels.Count - 1; i >= 0; --i)
            {
                if (_panels[i].gameObject.activeInHierarchy == true)
                {
                    if (_panels[i].OnPageUp() == false)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Passes the horizontal slide intensity unchanged to each active panel from the top until
        /// one returns false.
        /// </summary>
        public void OnSlideX(float intensity)
        {
            for (int i = _panels.Count - 1; i >= 0; --i)
            {
                if (_panels[i].gameObject.activeInHierarchy == true)
                {
                    if (_panels[i].OnSlideX(intensity) == false)
                    {
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Vertical counterpart of OnSlideX.
        /// </summary>
        public void OnSlideY(float intensity)
        {
            for (int i = _panels.Count - 1; i >= 0; --i)
            {
                if (_panels[i].gameObject.activeInHierarchy == true)
                {
                    if (_panels[i].OnSlideY(intensity) == false)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Back press: the first active panel from the top that returns false consumes it, the
        /// click sound plays and dispatch stops.
        /// </summary>
        public void OnBack()
        {
            for (int i = _panels.Count - 1; i >= 0; --i)
            {
                if (_panels[i].gameObject.activeInHierarchy == true)
                {
                    if (_panels[i].OnBack() == false)
                    {
                        _uiResources._click.Play();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Passes the horizontal swipe intensity down the stack until a panel returns false.
        /// </summary>
        public void OnSwipeX(float intensity)
        {
            for (int i = _panels.Count - 1; i >= 0; --i)
            {
                if (_panels[i].gameObject.activeInHierarchy == true)
                {
                    if (_panels[i].OnSwipeX(intensity) == false)
                    {
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Vertical counterpart of OnSwipeX.
        /// </summary>
        public void OnSwipeY(float intensity)
        {
            for (int i = _panels.Count - 1; i >= 0; --i)
            {
                if (_panels[i].gameObject.activeInHierarchy == true)
                {
                    if (_panels[i].OnSwipeY(intensity) == false)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Empties the panel stack, then hands every Panel component under this manager to
        /// ResourceManager.ReturnObject, except Panel_Loading panels. The true argument includes
        /// panels on inactive objects, and the loop runs from the last component back to the first.
        /// </summary>
        public void Clear()
        {
            _panels.Clear();

            UI.Panel[] objs = this.transform.GetComponentsInChildren<UI.Panel>(true);
            for (int i = objs.Length - 1; i >= 0; --i)
            {
                if (objs[i] is Panel_Loading == false)
                {
                    ResourceManager.ReturnObject(objs[i].gameObject);
                }
            }
        }

        /// <summary>
        /// Asks both curved raycasters to refresh their main camera reference.
        /// </summary>
        public void CheckRaycastCamera()
        {
            _Daydream.CurvedRaycaster01.RefreshMainCamera();
            _Daydream.CurvedRaycaster02.RefreshMainCamera();
        }

        /// <summary>
        /// The getter locks _lock so concurrent first accesses create at most one instance.
        /// </summary>
        public static UIManager instance
        {
            get
            {
                lock (_lock)
                {
                    if (_Instance == null)
                    {
                        _Instance = InstanceHelper("Common/UIMgr");
                    }

                    return _Instance;
                }
            }
        }

        /// <summary>
        /// Shows or hides the center cursor, except on Daydream, where the flag set in
        /// SetPlatformType makes this a no-op.
        /// </summary>
        public void ShowCursor(bool show)
        {
            if (dontUseCenterCoursor)
            {
                return;
            }
            _cursor.SetActive(show);
        }

        /// <summary>
        /// Chooses raycasters from the Framework platform rather than from the last SetPlatformType
        /// call. Daydream turns updating on or off for its three raycasters and GearVR for its one;
        /// other platforms change nothing.
        /// </summary>
        public void SetUseRaycast(bool bUse)
        {
            if (Framework.instance._platform == Framework.Platform.Daydream)
            {
                _Daydream.Raycaster.SetUpdate(bUse);
                _Daydream.CurvedRaycaster01.SetUpdate(bUse);
                _Daydream.CurvedRaycaster02.SetUpdate(bUse);
            }
            else if (Framework.instance._platform == Framework.Platform.GearVR)
            {
                _GearVR.Raycaster.SetUpdate(bUse);
            }
        }

        /// <summary>
        /// Appends hits to the caller's list: the world-canvas raycaster runs first, then on
        /// Daydream each curved raycaster that is not null, so curved hits come after the flat
        /// ones.
        /// </summary>
        public void Raycast(UnityEngine.EventSystems.PointerEventData eventData, List<UnityEngine.EventSystems.RaycastResult> resultAppendList)
        {
            _wcGraphicRaycaster.Raycast(eventData, resultAppendList);
            if (Framework.instance._platform == Framework.Platform.Daydream)
            {
                if (_Daydream.CurvedRaycaster01 != null)
                {
                    _Daydream.CurvedRaycaster01.Raycast(eventData, resultAppendList);
                }
                if (_Daydream.CurvedRaycaster02 != null)
                {
                    _Daydream.CurvedRaycaster02.Raycast(eventData, resultAppendList);
                }
            }
        }

        /// <summary>
        /// Activates or deactivates the game object of the second curved raycaster.
        /// </summary>
        public void ActiveCanvas2(bool isActive)
        {
            _Daydream.CurvedRaycaster02.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// Returns the Daydream setting, 2.0 by default, whatever the current platform is.
        /// </summary>
        public float PauseCommandTime()
        {
            return _Daydream.PauseCommandTime;
        }

        /// <summary>
        /// True when either curved raycaster reports at least one hit; both raycasters must be
        /// assigned.
        /// </summary>
        public bool IsPointerInCanvas()
        {
            return _Daydream.CurvedRaycaster01.HitCount > 0 || _Daydream.CurvedRaycaster02.HitCount > 0;
        }
    }
}
