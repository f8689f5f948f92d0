using UnityEngine;
using UnityEngine.UI;
using TELRATO;

#if UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#else
#endif

namespace TELRATO
{
    public class VRHUDFPS : MonoBehaviour
    {
        public Text _textFPS;
        float _fTime = 0;
        int _iCount = 0;

        private void Update()
        {
            _fTime += Time.deltaTime;
            _iCount++;

            if (_fTime > 1)
            {
                _textFPS.text = _iCount.ToString();
                _fTime = 0.0f;
                _iCount = 0;
            }
        }
    }
}
