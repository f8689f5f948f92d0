/*
 * A shop slot that loads a module shop row by index and shows its icon and button, or hides both
 * and drops the row.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class PartnerCardShopSlot : MonoBehaviour
    {
        public ModuleShopElem _pShopData = null;
        public ModuleShopElem ShopData { get { return _pShopData; } }
        public Image _ICon = null;
        public Button _pButton = null;

        public void OnInsert(int index)
        {
            _pShopData = Singleton<TableManager>.instance.moduleShopTable.FindIndex(index);

            _pButton.enabled = true;
            _ICon.gameObject.SetActive(true);
        }

        /// <summary>
        /// Inverse of OnInsert; ShopData reads null afterwards.
        /// </summary>
        public void Remove()
        {
            _pShopData = null;

            _pButton.enabled = false;
            _ICon.gameObject.SetActive(false);
        }
    }
}
