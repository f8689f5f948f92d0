namespace TELRATO
{
    using TELRATO.Languages;
    using UnityEngine.UI;

    /// <summary>
    /// 스타트 씬 (Day Dream Viewer) 일때 텍스트 설명을 띄우는
    /// </summary>
    public class Item_DaydreamControllerDesc : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// 언어 테이블에 인덱스 번호
        /// </summary>
        public int[] _stringIndexList;

        public Text _descText;

        /// <summary>
        /// 시작 했을 때 텍스트 출력 하고, 
        /// 언어를 변경 했을 때 텍스트가 바뀌돌 설정
        /// </summary>
        private void Start()
        {
            // Registering for language changes re-runs UpdateText whenever the language switches.
            Singleton<LanguageManager>.instance.RegistLanguage(UpdateText);
            UpdateText();
        }

        /// <summary>
        /// 텍스트의 정보를 지정한 언어로 가져와 변경해준다
        /// </summary>
        public void UpdateText()
        {
            string text = string.Empty;
            for(int i = 0; i < _stringIndexList.Length; i++)
            {
                // Entries are joined in pairs, with two spaces before each new pair. Example:
                // indices a,b,c,d give "ab  cd".
                if(i % 2 == 0 && i > 0) {
                    text += "  ";
                }
                text += Singleton<TableManager>.instance.language.GetLanguage(_stringIndexList[i]);
            }
            _descText.text = text;
        }
    }
}
