/*
 * Runs the loading screen. Init resets progress, hides named child objects, shows a random
 * localized tip, stores the master volume to restore later, and keeps the object (or its parent
 * under VR) across scene loads. SetProgress takes a 0–1 fraction and updates the percent text and
 * gauge, switching to the ready state once the stored percent has passed 99. Any key press in
 * Update calls OnClickCompleteLoad. It restores the volume, returns the images and the screen, and
 * sets _bLoadingComplete so it runs only once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.VR;

namespace TELRATO
{
    public class GlobalLoadingUI : MonoBehaviour
    {
        public Image _loadingGauge;

        public GameObject _CompleteLoadingObj;

        public Text tipLabel;

        public Text tip;

        public Image tipBack;

        public Text loading;

        public Text loadingLabel;

        public Image loadingBack;
        
        public Text _completeLoading;

        public float blinkStringTime = 1.0f;

        private string _sLoadingLabel = string.Empty;

        private int _iLoaingLabelLength;
        private int dotCount = 0;

        /// <summary>
        /// Original height of the tip background, kept while its width is resized to fit the tip.
        /// </summary>
        private float _iTipLabelBackHeight;

        private float _fCurLoadingPercent = 0.0f;

        /// <summary>
        /// Null means there is no volume to restore. Init sets it, and it is cleared once applied.
        /// </summary>
        private float? _fMasterVolume = null;

        public bool _bLoadingComplete { get; private set; }

        /// <summary>
        /// Random.Range with ints excludes the upper bound, so tips come from offsets 0 to 18 after
        /// Loading_Tip_Page_1.
        /// </summary>
        public int maxTipCnt = 19;

        public void Init(float masterVolume)
        {
            _bLoadingComplete = false;
            _fCurLoadingPercent = 0.0f;
               
            // Each name is searched anywhere under this transform. A match is deactivated and a
            // missing one is skipped.
            string[] removedObj = new[] { "ImageText_1", "ImageText_2", "ImageText_3", "TipLabel" };

            for (int i = 0, imax = removedObj.Length; i < imax; ++i)
            {
                Transform removeTF = Utility.SearchHierarchyForTransform(this.transform, removedObj[i]);
            
                if( null != removeTF )
                {
                    if( removeTF.gameObject.activeSelf )
                        removeTF.gameObject.SetActive(false);
                }
            }

            // for tip
            {
                if( null != tipBack )
                {
                    if( true == tipBack.enabled  )
                        tipBack.enabled = false;
                }

                tipLabel.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Loading_Tip);

                tip.text = Singleton<TableManager>.instance.language.GetLanguage( EStrIndex.Loading_Tip_Page_1 + UnityEngine.Random.Range(0, maxTipCnt));

                _iTipLabelBackHeight = tipBack.rectTransform.sizeDelta.y;
                // Width is the tip text's preferred width plus 100, and the height is unchanged;
                // for example, 420 becomes 520.
                tipBack.rectTransform.sizeDelta = new Vector3(tip.preferredWidth + 100, _iTipLabelBackHeight);
            }

            _completeLoading.text = string.Empty;

            _sLoadingLabel = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.StageLoading_State01);
            
            _iLoaingLabelLength= _sLoadingLabel.Length;

            loading.text = string.Format("{0}%", 0);
            // dotCount is 0, so the substring keeps the whole label.
            loadingLabel.text = _sLoadingLabel.Substring(0, _iLoaingLabelLength - dotCount);

            _fMasterVolume = masterVolume;

            if( _CompleteLoadingObj.activeSelf )
                _CompleteLoadingObj.SetActive(false);

            // Is VR? do not destory this object, parent destory
            if( VRSettings.enabled )
            {
                DontDestroyOnLoad(this.transform.parent);
            }
            else
            {
                DontDestroyOnLoad(this.transform);
            }
        }

        /// <summary>
        /// Expects a fraction, scaled here to a percent; 0.57 becomes 57.
        /// </summary>
        public void SetProgress(float progress)
        {
            progress *= 100.0f;

            // Tests the previously stored value, so the ready state appears one call later. For
            // example, 0.995 stores 99.5 and the next call shows ready and pins the percent to
            // 100.
            if (_fCurLoadingPercent > 99.0f)
            {
                _completeLoading.color = new Color32(245, 164, 9, 255);
                _completeLoading.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.StageLoading_ReadyToStart);

                if (false == loadingBack.gameObject.activeSelf && false == loadingBack.gameObject.activeSelf)
                    loadingBack.gameObject.SetActive(true);

                _fCurLoadingPercent = 100.0f;
                _loadingGauge.fillAmount = 1.0f;

                if (false == _CompleteLoadingObj.activeSelf)
                    _CompleteLoadingObj.SetActive(true);

                loadingLabel.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.StageLoading_State02);
            }
            else
            {
                _fCurLoadingPercent = progress;
            }

            // Floors for display, so 57.8 shows as "57".
            loading.text = string.Format("{0}", Mathf.FloorToInt(_fCurLoadingPercent));
            _loadingGauge.fillAmount = _fCurLoadingPercent * 0.01f;
        }

        public void OnClickCompleteLoad()
        {
            if (_bLoadingComplete)
            {
                return;
            }


            // Nothing happens until the stored percent reaches 100, through the ready branch or a
            // progress of 1.0.
            if (_fCurLoadingPercent >= 100.0f)
            {
                if (_fMasterVolume != null)
                {
                    Singleton<SoundManager>.instance.SetVolume(EAudioGroup.Master, _fMasterVolume.Value);
                    _fMasterVolume = null;
                }

                // Passing true includes images on inactive children.
                Image[] images = this.GetComponentsInChildren<Image>(true);
                for (int i = images.Length - 1; i >= 0; i--)
                {
                    images[i].sprite = null;

                    ResourceManager.ReturnObject(images[i]);
                }

                // On GearVR or Daydream the parent object is returned; otherwise this object is.
                if (Framework.instance._platform == Framework.Platform.GearVR || Framework.instance._platform == Framework.Platform.Daydream)
                {
                    ResourceManager.ReturnObject(this.transform.parent.gameObject);
                }
                else
                {
                    ResourceManager.ReturnObject(this.gameObject);
                }
                
                _bLoadingComplete = true;
            }
        }

        void OnDestroy()
        {
            // Unloading runs only when the ResourceManager singleton exists.
            if (Singleton<ResourceManager>.IsExist())
            {
                Singleton<ResourceManager>.instance.UnloadUnusedAssets();
            }
        }

        private void Update()
        {
            // Any key or mouse button pressed this frame counts as confirming.
            if (UnityEngine.Input.anyKeyDown)
            {
                OnClickCompleteLoad();
            }
        }
    }
}
