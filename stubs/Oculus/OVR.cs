// Stand-in for Oculus (Gear VR: OVRManager, OVRInputModule, OVRRaycaster): keeps the values set on it; no headset is driven.
// OVRRaycaster hit-tests through the engine stand-in's GraphicRaycaster; SetUpdate(false) makes it hit nothing.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OVRManager : MonoBehaviour
{
    public static int cpuLevel { get; set; }
}

public class OVRRaycaster : GraphicRaycaster
{
    bool _update = true;

    public void SetUpdate(bool update)
    {
        _update = update;
    }

    public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
    {
        if (_update)
        {
            base.Raycast(eventData, resultAppendList);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class OVRInputModule : UIBehaviour
    {
    }
}
