/*
 * Generic keyed state machine. States are registered under struct keys. ChangeState calls Leave on
 * the current state, records it as previous, passes any arguments through SetActionValue, and
 * calls Enter on the new state. SetNextState queues a key and arguments for ExecuteNext to apply.
 * Update and LateUpdate tick the global state before the current one, and while no current state
 * is set, Update applies the queued transition instead.
 */
using System.Collections.Generic;
using System.Text;

namespace TELRATO
{
  public class State<T> where T : class
  {
    public State() { }

    public virtual void Enter() { }

    public virtual void Update() { }

    public virtual void LateUpdate() { }

    public virtual void Leave() { }

    public virtual bool IsAbleChange() { return true; }

    public virtual void SetActionValue(params object[] args) { }
  }

  public class StateMachine<T1,T2>
    where T1 : struct
    where T2 : class
  {
    protected T1 _currentKey;
    public T1 _CurrentKey { get { return _currentKey; } }

    protected T1 _nextKey;
    public T1 _NextKey { get { return _nextKey; } }
    protected object[] _nextArgs;

    protected T1 _previousKey;
    public T1 _PreviousKey { get { return _previousKey; } }

    protected Dictionary<T1, State<T2>> _states = new Dictionary<T1, State<T2>>();
    public Dictionary<T1, State<T2>> _States { get { return _states; } }

    protected State<T2> _globalState;
    protected State<T2> _effectGlobalState;
    protected State<T2> _currentState;
    public State<T2> _CurrentState { get { return _currentState; } }

    protected State<T2> _nextState;
    public State<T2> _NextState { get { return _nextState; } }

    protected State<T2> _previousState;
    public State<T2> _PreviousState { get { return _previousState; } }
    public State<T2> _GlobalState { get { return _globalState; } }

    public StateMachine() { }

    public void AddState(T1 key, State<T2> state)
    {
      if (state == null)
        return;
      
      // A duplicate key is ignored, so the first state registered under it stays.
      if (_states.ContainsKey(key))
        return;
      
      _states.Add(key, state);
    }

    public bool IsExistKey(T1 key)
    {
      if (_states.ContainsKey(key))
        return true;

      return false;
    }

    public List<T1> GetStateKeys()
    {
      List<T1> keys = new List<T1>();
      keys.AddRange(_states.Keys);
      return keys;
    }

    public State<T2> GetState(T1 key)
    {
      // Returns null for an unknown key.
      if (!_states.ContainsKey(key))
      {
        StringBuilder st = new StringBuilder();
        foreach (var value in _states.Values)
        {
          st.Append(value.GetType().ToString());
          st.Append(",");
        }
        return null;
      }
      return _states[key];
    }

    public void RemoveState(T1 key)
    {
      if (!_states.ContainsKey(key)) return;

      _states.Remove(key);
    }

    public void SetGlobalState(State<T2> globalState)
    {
      _globalState = globalState;
    }

    public void SetNextState(T1 nextKey, params object[] args)
    {
      _nextKey = nextKey;
      _nextArgs = args;
      if (_states.ContainsKey(_nextKey))
      {
        _nextState = _states[_nextKey];
      }
    }

    public void ExecuteNext()
    {
      ChangeState(_nextKey, _nextArgs);
      _nextArgs = null;
    }

    /// <summary>
    /// Leave runs whenever the current key is registered, even if newKey is not, and then no state
    /// is entered. Because _currentKey starts as default(T1), a state under the default key gets
    /// Leave on the first change without ever having been entered.
    /// </summary>
    public void ChangeState(T1 newKey, params object[] args)
    {
      if (IsExistKey(_currentKey))
      {
        _states[_currentKey].Leave();
        _previousKey = _currentKey;
        _previousState = _states[_previousKey];
      }
      
      if (IsExistKey(newKey))
      {
        // Arguments are applied before Enter so the state can use them there; a null or empty
        // array skips SetActionValue.
        if (args != null && args.Length > 0)
          _states[newKey].SetActionValue(args);

        _currentKey = newKey;
        _currentState = _states[_currentKey];
        _states[newKey].Enter();
      }
    }

    public void Update()
    {
      if (_globalState != null)
      {
        _globalState.Update();
      }

      if (_currentState != null)
      {
        _currentState.Update();
      }
      else
      {
        // The queued args are cleared after the change. If the queued key is not registered, this
        // retries every frame.
        ExecuteNext();
      }
    }

    public void LateUpdate()
    {
      if (_globalState != null)
      {
        _globalState.LateUpdate();
      }

      if (_currentState != null)
      {
        _currentState.LateUpdate();
      }
    }
  }
}
