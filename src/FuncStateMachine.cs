/*
 * Runs a state machine keyed by an enum-like value type, where each state is a triple of
 * callbacks. AddState registers the states, ChangeState calls the old state's exit and then the
 * new state's enter, and UpdateProcess runs the current state's execute on each call.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace TELRATO
{
	public class FuncStateMachine<T> where T : struct, IConvertible
	{
	    Dictionary<T, FuncState> _funcStates = new Dictionary<T, FuncState>();
	    FuncState _currFuncState = null;
	    T _currkey;
	
	
	    public FuncStateMachine()
	    {
	    }


	    public void AddState(T key, Action enter = null, Action execute = null, Action exit = null)
	    {
	        FuncState state = new FuncState();
			
	        state._enter = enter;
	        state._execute = execute;
	        state._exit = exit;
			
	        // Dictionary.Add throws when the key is already registered.
	        _funcStates.Add(key, state);
	    }


	    public void UpdateProcess()
	    {
	        if (_currFuncState != null && _currFuncState._execute != null)
	        {
	            _currFuncState._execute();
	        }
	    }


	    public T GetCurrKey()
	    {
	        return _currkey;
	    }


	    /// <summary>
	    /// Changing to the current key still runs its exit and then its enter again.
	    /// </summary>
	    public void ChangeState(T key)
	    {
	        if (_currFuncState != null && _currFuncState._exit != null)
	        {
	            _currFuncState._exit();
	        }
	
	        // An unregistered key leaves no current state, yet GetCurrKey keeps returning the
	        // previous key.
	        _currFuncState = null;
	
	        if (_funcStates.ContainsKey(key))
	        {
	            _currFuncState = _funcStates[key];
	            _currkey = key;
	        }
	
	        if (_currFuncState != null && _currFuncState._enter != null)
	        {
	            _currFuncState._enter();	
	        }
	    }


	    /// <summary>
	    /// Clears everything without running the current state's exit callback.
	    /// </summary>
	    public void RemoveAll()
	    {
	        _currkey = default(T);
	        _currFuncState = null;
	        _funcStates.Clear();
	    }
	}
}
