/*
 * Manages a fixed row of enchant slots. Cards picked from the partner list go into the first empty
 * slot and are marked as enchanting in PartnerSlotMgr; picking an inserted card again removes it.
 * The enchant button lights up only once every slot holds a card. Enchanting asks for
 * confirmation, and on yes mixes slot 0's card with the cards in the other slots through
 * ModuleProcessor, saves user data, clears the slots and refreshes the list. Both inserting and
 * enchanting require the user to be online.
 */
using UnityEngine;
using System.Collections; using System.Collections.Generic;
using UnityEngine.UI;

using TELRATO;

namespace TELRATO
{
	public class PartnerCardEnchant : MonoBehaviour
	{
	    public PartnerCardEnchantSlot[] _pSlot;
	    public PartnerSlotMgr _pslotMgr;
	    public Button _btnEnchant;
	    public Text _txtEnchant;

	    void Start()
	    {
	        // Hides the ImageMoneyBG child if there is one, then empties every slot.
	        Transform _goTemp = Utility.SearchHierarchyForTransform(transform, "ImageMoneyBG");
	        if( _goTemp != null )
	        {
	            if( _goTemp.gameObject.activeSelf )
	                _goTemp.gameObject.SetActive(false);
	        }

	        Clear();
	    }

	    public void OnOpen()
		{
	        Clear();
	        this.gameObject.SetActive(true);
		}

		public void OnClose()
		{
	        Clear();
	        this.gameObject.SetActive(false);

	        _btnEnchant.enabled = false;
	        _btnEnchant.image.sprite = _btnEnchant.spriteState.disabledSprite;
	        // Grey (130,130,130) marks the button as unavailable; the orange used in OnInsert
	        // (245,164,9) marks it as ready.
	        _txtEnchant.color = new Color32(130, 130, 130, 255);
		}

	    /// <summary>
	    /// Returns the index of the first non-null slot with no card data, or -1 when every slot is
	    /// full.
	    /// </summary>
	    int EmptySlot()
	    {
	        int _max = _pSlot.Length;
	        for( int i = 0; i < _max; i++ )
	        {
	            if( null != _pSlot[i] && null == _pSlot[i].CardData )
	            {
	                return i;
	            }
	        }
	        return -1;
	    }

	    public void OnInsert(PartnerCardSlot slot)
	    {
	        if( !Singleton<UserData>.instance.Online )
	        {
	            PopupUI.instance.messagePopup.ShowPopup(EMessagePopupType.OK, EStrIndex.Module_Enchant_Cant_OffLine, null, null);
	            return;
	        }

	        // A card with a nonzero UnitSN is treated as equipped and is refused.
	        if( slot.CardData.UnitSN != 0 )
	        {
	            PopupUI.instance.messagePopup.ShowPopup(EMessagePopupType.OK, EStrIndex.Module_Equiped_Cant_Enchant, null, null);
	            return;
	        }

	        // Inserting a card that is already in a slot works as a toggle and removes it instead.
	        int idx = this.CheckEquipCard(slot.CardData.ItemSN);
	        if (idx != -1)
	        {
	            this.OnReject(idx);
	            return;
	        }

	        int cur = EmptySlot();
	        if( cur == -1 )
	        {
	            PopupUI.instance.messagePopup.ShowPopup(EMessagePopupType.OK, EStrIndex.Module_EnchantSlot_Cant_More_Regist, null, null);
	            return;
	        }

	        _pSlot[cur].OnSetData(slot);
	        _pslotMgr.SetEnchantState(_pSlot[cur].CardData, true);

	        int _max = _pSlot.Length;
	        // Returns early while any slot is null or empty, so the button is enabled only once
	        // all slots are filled.
	        for( int i = 0; i < _max; i++ )
	        {
	            if( null == _pSlot[i] || null == _pSlot[i].CardData )
	                return;
	        }

	        _btnEnchant.enabled = true;
	        _btnEnchant.image.sprite = _btnEnchant.spriteState.highlightedSprite;
	        _txtEnchant.color = new Color32(245, 164, 9, 255);
	    }

	    public void OnReject(int index)
	    {
	        if( null == _pSlot[index] )
	            return;

	        _pslotMgr.SetEnchantState(_pSlot[index].CardData, false);
	        _pSlot[index].Clear();

	        // Any removal disables the button, because at least one slot is now empty.
	        _btnEnchant.enabled = false;
	        _btnEnchant.image.sprite = _btnEnchant.spriteState.disabledSprite;
	        _txtEnchant.color = new Color32(130, 130, 130, 255);
	    }
	    
	    public int MatrialDrawValue( int TargetGrade, int MaterialGrade)
	    {
	        // MaterialGrade is 1-based, so grade 1 reads element 0; when the target grade has no
	        // table row, the result is 0.
	        ModuleMaterialDrawValueElem _getMdvElem = Singleton<TableManager>.instance.moduleMaterialDrawValueTable.FindIndex(TargetGrade);
	        if (_getMdvElem != null)
	        {
	            return _getMdvElem.AddDrawValues[MaterialGrade - 1];
	        }
	        return 0;
	    }

	    public void OnCardEnchant()
	    {
	        if( !Singleton<UserData>.instance.Online )
	        {
	            PopupUI.instance.messagePopup.ShowPopup(EMessagePopupType.OK, "Failed OffLine Status", null, null );
	            Clear();
	            return;
	        }
	        PopupUI.instance.messagePopup.ShowPopup(EMessagePopupType.YesNO, EStrIndex.Module_Enchant_Question, CallBackCardEnchant, null);
	    }

		public void CallBackCardEnchant(bool ret, object value)
		{
			// Answering no leaves the slots filled as they were.
			if (false == ret) return;
			List<ModuleItemElem> materials = new List<ModuleItemElem>();
			// Slot 0 is the target and slots 1 onward are the materials; with four slots, three
			// materials are passed.
			for (int i = 1; i < _pSlot.Length; i++) materials.Add(_pSlot[i].CardData);
			ModuleProcessor.MixModule(_pSlot[0].CardData, materials);
			Singleton<UserData>.instance.OnSave();
			Clear();
			_pslotMgr.UpdateList();
		}

	    ModuleElem OnCardExtract(int iResultValue)
	    {
	        System.Collections.Generic.Dictionary<int, ModuleEnchantResultElem>.Enumerator _getEtem = Singleton<TableManager>.instance.moduleEnchantResultTable.EnchantResultList.GetEnumerator();
	        System.Collections.Generic.List<ModuleEnchantResultElem> _getResultElem = new List<ModuleEnchantResultElem>();
	        while( _getEtem.MoveNext() )
	        {
	            if( _getEtem.Current.Key >= iResultValue )
	            {
	                _getResultElem.Add(_getEtem.Current.Value);
	            }
	        }
	        // Slot 0's card is handed to the enchant popup before Clear empties the slots.
	        PopupUI.instance.moduleEnchantPopup.SetPackData(this._pSlot[0].CardData);
	        Clear();
	        return null;
	    }

		public void Clear()
	    {
	        // Resets each slot and its source card to unregistered and normal. Unlike EmptySlot,
	        // this assumes no slot entry is null, and unlike OnReject it does not change the
	        // button sprite or text colour.
	        int _max = _pSlot.Length;
	        for( int i = 0; i < _max; i++ )
	        {
	            if( null != _pSlot[i].CardSlot )
	            {
	                _pSlot[i].CardSlot.SetRegist(false);
	                _pSlot[i].CardSlot.SetSlotState(ESlotState.Normal);
	            }
	            _pSlot[i].Clear();
	        }
	        _btnEnchant.enabled = false;
	    }

	    /// <summary>
	    /// Returns the slot holding the card with this serial number, or -1 if none does.
	    /// </summary>
	    public int CheckEquipCard( long sn )
	    {
	        int _max = _pSlot.Length;
	        for( int i = 0; i < _max; i++ )
	        {
	            if( null != _pSlot[i].CardData && _pSlot[i].CardData.ItemSN == sn )
	            {
	                return i;
	            }
	        }
	        return -1;
	    }
	}
}
