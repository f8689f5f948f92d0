/*
 * A slot showing a card pack's price. SetPackData stores the shop row and puts its shop and pack
 * indexes into CardIndex and CardGrade.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class PartnerPackSlot : PartnerSlotBase
    {
        public Text _TxtCost = null;

        private ModuleShopElem _pPackData = null;
        public  ModuleShopElem PackData { get { return _pPackData; } }

        public void SetPackData(ModuleShopElem data)
        {
            _pPackData = data;

            _TxtCost.text = string.Format("{0:##,##0}", _pPackData.PriceValue);

            CardIndex = data.ModuleShopIndex;
            CardGrade = data.ModulePackIndex;
        }
    }
}
