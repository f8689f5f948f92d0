/*
 * Displays one owned module card in a partner slot. SetCardData first resets every image through
 * Clear and stores the card. It then looks up the card's item index in the module table to fill
 * the name and show the grade, portrait and equipped marks. Equiped reads and writes the
 * visibility of the equipped mark.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class PartnerCardSlot : PartnerSlotBase
    {
        public Image _ImageGrade = null;
        public Image _ImagePartner = null;
        public Image _imageEquiped = null;
        public Image[] _ImageAttributes = null;
        public Image _Regist = null;

        ModuleItemElem _pPartnerCardData = null;
        public ModuleItemElem CardData { get { return _pPartnerCardData; } }

        public bool Equiped
        {
            get { return _imageEquiped.gameObject.activeSelf; }
            set{
                _imageEquiped.gameObject.SetActive(value);
            }
        }

        public override void Clear()
        {
            // The base Clear resets the background to the Normal state sprite.
            base.Clear();
            _ImageGrade.gameObject.SetActive(false);
            _ImagePartner.gameObject.SetActive(false);
            _imageEquiped.gameObject.SetActive(false);
            _Regist.gameObject.SetActive(false);
            for(int i = 0, max = _ImageAttributes.Length; i < max; i++)
            {
                _ImageAttributes[i].gameObject.SetActive(false);
            }
            _pPartnerCardData = null;
        }

        public void SetRegist(bool bRegist)
        {
            _Regist.gameObject.SetActive(bRegist);
        }

        public void SetCardData(ModuleItemElem data, EModuleUIType type)
        {
            Clear();
            // The data is stored before the table lookup, so CardData can be non-null while the
            // slot shows nothing if the lookup fails.
            _pPartnerCardData = data;

            var modTableData = Singleton<TableManager>.instance.moduleTable.FindIndex(data.ItemIndex);

            if (modTableData == null)
            {
                return;
            }
            
            TextName.text = Singleton<TableManager>.instance.language.GetLanguage(modTableData.NameStringIndex);

            _ImageGrade.gameObject.SetActive(true);
            _ImagePartner.gameObject.SetActive(true);
            // A card with UnitSN 0 counts as not equipped; any other value shows the mark.
            _imageEquiped.gameObject.SetActive(data.UnitSN == 0 ? false : true);
            this.CardIndex = data.ItemIndex;
        }
    }
}
