/*
 * An in-game panel with no members beyond its base panel behaviour.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


namespace TELRATO
{
    public class Panel_InGame : TELRATO.UI.Panel
    {
    }

}
