/*
 * Declares a Panel subclass that adds no behaviour to its base.
 */
using UnityEngine;
using TELRATO.UI;
using TELRATO.Input;

namespace TELRATO
{
    public class Panel_ConnectJoystick : TELRATO.UI.Panel
    {
        public Panel_ConnectJoystick() { }
    }
}
