/*
 * A message panel that clones the template item _itemCount times in Awake. Each message goes to
 * the next clone in turn, and the return value says whether that clone was free.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
	public class Panel_SystemMsg : UI.Panel
	{

		[Header("[Panel_SystemMsg]")]
		[SerializeField]
		private int _itemCount = 3;

		[System.Serializable]
		public class Inspactor
		{
			public Item_SystemMsg _item = null;
		}

		[SerializeField]
		private Inspactor _inspactor = new Inspactor();

		private List<Item_SystemMsg> _itemList = new List<Item_SystemMsg>();

	    /// <summary>
	    /// Index of the next clone to use; it wraps to 0 when it reaches the list size, so with 3
	    /// clones the order is 0, 1, 2, 0.
	    /// </summary>
	    private int _corsur = 0;
		public override void Awake()
		{
			base.Awake();

		    if (_inspactor._item != null)
			{
				// The template stays hidden, and only the clones play messages.
				_inspactor._item.gameObject.SetActive(false);
				for (int ii = 0; ii < _itemCount ; ++ii)
				{
					 var item = Object.Instantiate(_inspactor._item.gameObject, _inspactor._item.gameObject.transform.parent).GetComponent<Item_SystemMsg>();
                    item.transform.localPosition = Vector3.zero;
                    _itemList.Add(item);
				}
			}
		}

        public bool Message(string msg)
        {
            if (_itemList.Count <= 0)
            {
                return false;
            }
            if (_itemList.Count <= _corsur)
            {
                _corsur = 0;
            }

            // If the next clone is still showing, the message is dropped and the cursor does not
            // advance.
            if (_itemList[_corsur].gameObject.activeSelf)
            {
                return false;
            }
            _itemList[_corsur].Play(msg);

            ++_corsur;
            return true;
        }
	}
}
