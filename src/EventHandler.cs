/*
 * Dispatches events by exact type: handlers registered as Action<T> run in registration order when
 * OnEvent<T> is raised for that same T.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

namespace TELRATO
{	
	public class EventHandler 
	{
		Dictionary<Type, List<object>> _actions = new Dictionary<Type, List<object>>();
		
		public EventHandler()
		{
		}
		
		public void Register<T> (Action<T> action)
		{
			if (!_actions.ContainsKey (typeof(T))) 
			{
				_actions.Add(typeof(T), new List<object> ());
			}
			
			// The same delegate can be added twice and then runs twice per event; UnRegister
			// removes one occurrence.
			_actions [typeof(T)].Add (action);
		}
		
		public void UnRegister<T> (Action<T> action)
		{
			List<object> actions;
			
			if (!_actions.TryGetValue (typeof(T), out actions)) 
			{
				return;
			}
			
			actions.Remove (action);
		}
		
		public void OnEvent<T> (T classType = null) where T: class
		{
			if (_actions.ContainsKey (typeof(T))) 
			{				
				// Copies the list first, so handlers can register or unregister during dispatch
				// without disturbing this loop.
				var typeActions = _actions[typeof(T)].OfType<Action<T>>().ToList();
				
				if(typeActions.Any())
				{
					foreach(var action in typeActions)
					{
						try
						{
							// An exception from one handler is swallowed, so the handlers after it
							// still run.
							action(classType);
						}
						catch(Exception)
						{			
						}
					}
				}
			}
		}
	}
}
