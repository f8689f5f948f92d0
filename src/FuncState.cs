/*
 * Holds the optional enter, execute and exit callbacks of one FuncStateMachine state.
 */
using UnityEngine;
using System;

namespace TELRATO
{
    public class FuncState
    {
        public Action _enter = null;

        public Action _execute = null;

        public Action _exit = null;
    }
}
