/*
 * Fills one opponent panel with the user ID and up to four unit icons and names taken from the
 * match data.
 */
using UnityEngine;
using UnityEngine.UI;
using TELRATO;

public class PvPMatchUserUI : MonoBehaviour
{
	public Image			_imageBG;
	public Text				_name;

	private PvPMatchData	_pvpMatchData;


	public Text[]			_aText = new Text[4];
	public Image[]			_aImage = new Image[4];

	public void SetPvPMatchData(PvPMatchData pvpMatchData)
	{
		_pvpMatchData = pvpMatchData;

		_name.text = _pvpMatchData._strUserID;

		for(int i = 0; i < 4; i++)
		{
			// Slots past the opponent's unit count only have their icon hidden; their text is left
			// as it was.
			if(i >= _pvpMatchData._listPvPUnitData.Count)
			{
				_aImage[i].enabled = false;
			}
			else
			{
				int iUnitIndex = _pvpMatchData._listPvPUnitData[i]._iUnitIndex;
				PlayerUnitData data = TELRATO.Singleton<TableManager>.instance.playerUnitTable.GetData(iUnitIndex);
				
				// A unit index missing from the table hides that icon and logs an error instead of
				// failing.
				if(data != null)
				{
					_aImage[i].enabled = true;
					string str = TELRATO.Singleton<TableManager>.instance.language.GetLanguage(data.UnitName);
					_aText[i].text = str;
					// Icon is an index into the front end's gunship icon array.
					_aImage[i].sprite = FrontEndUI.instance._imageGunshipIcon[data.Icon];
				}
				else
				{
					_aImage[i].enabled = false;
					Debug.LogError(string.Format("{0} PVP 상대 기체중 없는 유닛 인덱스 입니다.", iUnitIndex));
				}
			}


		}
	}

	public void SetActive(bool bActive)
	{
		if(gameObject.activeSelf != bActive)
			gameObject.SetActive(bActive);
	}
}
