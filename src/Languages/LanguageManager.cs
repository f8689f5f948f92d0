/*
 * Keeps a list of parameterless callbacks, adding each delegate at most once. BroadcastLanguage
 * has the table manager load the chosen language's table, then calls every registered callback so
 * listeners can refresh.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace TELRATO.Languages
{
	public class LanguageManager : Singleton<LanguageManager>
	{
		private List<Action>	_listCallback = new List<Action>();

		public LanguageManager()
		{

		}
		public void RegistLanguage(Action func)
		{
			if(!_listCallback.Contains(func))
			{
				_listCallback.Add(func);
			}
		}
		public void UnregistLanguage(Action func)
		{
			if(_listCallback.Contains(func))
			{
				_listCallback.Remove(func);
			}
		}

		public void BroadcastLanguage(ELanguage type)
		{
			// Only Korean and English trigger a load; any other value skips loading but still
			// notifies listeners.
			switch(type)
			{
			case ELanguage.Korean:
				Singleton<TableManager>.instance.language.LoadLanguage(Language.ConvertLanguage(SystemLanguage.Korean), false);
				break;
			case ELanguage.English:
				Singleton<TableManager>.instance.language.LoadLanguage(Language.ConvertLanguage(SystemLanguage.English), false);
				break;
			}

			// The count is read once, so callbacks registered during a broadcast are not called
			// until the next one.
			for(int i = 0, max = _listCallback.Count; i < max; ++i)
			{
				_listCallback[i]();
			}
		}

		public void Clear()
		{
			_listCallback.Clear();
		}

		public override void Release()
		{
			base.Release();
		}
	}
}
