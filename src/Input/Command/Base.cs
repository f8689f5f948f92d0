/*
 * Holds a registry of commands keyed by integer and exposes the lists of commands available in
 * general and to the UI. Commands are registered, replaced or removed by key. Execute and reset
 * look up the key and do nothing when it is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELRATO;

namespace TELRATO.Input.Command
{
    public class Base
    {                
        private Dictionary<int, ICommand> _inputCommandList = new Dictionary<int, ICommand>();

        public List<ECommand> _commandList;
        public List<ECommand> _uiCommandList;

        public Base()
        {
            // Every ECommand value except None, in enum order.
            _commandList = Enum.GetValues(typeof(ECommand)).Cast<ECommand>().ToList();
            _commandList.Remove(ECommand.None);

            // A fixed set of 11 commands treated as UI input.
            _uiCommandList = new List<ECommand>(); 
            _uiCommandList.Add(ECommand.Ok);
            _uiCommandList.Add(ECommand.Back);
            _uiCommandList.Add(ECommand.Option);
            _uiCommandList.Add(ECommand.UIClick);
            _uiCommandList.Add(ECommand.UIDownUp);
            _uiCommandList.Add(ECommand.UIPageDown);
            _uiCommandList.Add(ECommand.UIPageUp);
            _uiCommandList.Add(ECommand.UIPageSlideX);
            _uiCommandList.Add(ECommand.UIPageSlideY);
            _uiCommandList.Add(ECommand.UISwipeX);
            _uiCommandList.Add(ECommand.UISwipeY);
        }

        public bool ContainsKey(int key)
        {
            return _inputCommandList.ContainsKey(key);
        }

        // Command 등록
        public void AddCommand(ICommand command)
        {
            // Dictionary.Add throws when a command with the same _keyValue is already registered;
            // SetCommand replaces instead.
            _inputCommandList.Add(command._keyValue, command);
        }

        // Command 제거
        public void RemoveCommand(ICommand command)
        {
            _inputCommandList.Remove(command._keyValue);
        }

        // Command 변경
        public void SetCommand(int key, ICommand command)
        {
            // Adds the command when the key is new, otherwise replaces the existing one.
            _inputCommandList[key] = command;
        }

        // Key에 해당하는 Command를 포함하는지
        public bool ContainsKeyCommand(int key)
        {
            return _inputCommandList.ContainsKey(key);
        }

        public void Clear()
        {
            _inputCommandList.Clear();
        }

        // Key에 해당하는 Command를 실행한다
        public void ExecuteCommand(int key, float intensity)
        {
            if(_inputCommandList.ContainsKey(key))
                _inputCommandList[key].Execute(intensity);
        }

        public void ResetCommand(int key)
        {
            if (_inputCommandList.ContainsKey(key))
                _inputCommandList[key].Reset();
        }
    }
}
