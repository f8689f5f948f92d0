/*
 * Displays per-weapon shot counts. Each ShotCounter entry pairs a count text, an icon and a weapon
 * label, and the panel addresses entries by list index. CacheCount remembers the last value
 * written, so SetShotCounter can skip redundant text and sprite updates. ShotText sets the count
 * and text without changing the sprite, and ShowShotCounter dims or restores an entry.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace TELRATO 
{
	[Serializable]
	public class ShotCounter
	{
		public int CacheCount { get; set; }
		public Text ShotText;
		public Image ShotImage;
		public Text WeaponText;
	}
	
	public class Panel_ShotCounter : TELRATO.UI.Panel   
	{
		public Sprite[] Sprites;
		public List<ShotCounter> ListShotCounter = new List<ShotCounter>();
		
		private Color OnShotTextColor = new Color(0.54f, 0.9f, 0.08f, 1f);
		private Color OnWeaponTextColor = new Color(0.54f, 0.9f, 0.08f, 1f);
		
		private Color OffShotTextColor = new Color(0.54f, 0.9f, 0.08f, 0.1f);
		private Color OffWeaponTextColor = new Color(0.54f, 0.9f, 0.08f, 0.1f);
		
		public int Length
		{
			get { return ListShotCounter.Count; }
		}
		
		public void ShotText(int index, int count)
		{
			ShotCounter shotCounter = ListShotCounter[index];
		
			shotCounter.CacheCount = count;
			shotCounter.ShotText.text = count.ToString();
		}
		
		public void SetShotCounter(int index, int count)
		{
			ShotCounter shotCounter = ListShotCounter[index];
			if (shotCounter.CacheCount == count)
				return;
				
			shotCounter.CacheCount = count;
			
			// Counts above 1 use Sprites[0], and 1 or less use Sprites[1]; for example, 3 shows
			// the first sprite and 0 the second.
			int inde = count > 1 ? 0 : 1;
			shotCounter.ShotText.text = count.ToString();
			shotCounter.ShotImage.sprite = Sprites[inde];
		}
		
		public void ShowShotCounter(int index, bool visible)
		{
			ShotCounter shotCounter = ListShotCounter[index];
		
			// Hidden entries keep their text but fade it to 0.1 alpha, while the icon is
			// deactivated, and only when its state differs.
			shotCounter.ShotText.color = visible ? OnShotTextColor : OffShotTextColor;
			shotCounter.WeaponText.color = visible ? OnWeaponTextColor : OffWeaponTextColor;
			
			if (shotCounter.ShotImage.gameObject.activeSelf != visible)
				shotCounter.ShotImage.gameObject.SetActive(visible);
		}
	}
}
