// Stand-in for Google VR (pointer input module and UI raycasters: GvrPointerInputModule, GvrPointerGraphicRaycaster, DaydreamRaycaster).
// The raycasters hit-test through the engine stand-in's GraphicRaycaster; SetUpdate(false) makes them hit nothing.
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GvrPointerInputModule : UIBehaviour
{
}

public class GvrPointerGraphicRaycaster : GraphicRaycaster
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

public class DaydreamRaycaster : GraphicRaycaster
{
    bool _update = true;

    // Hits found by the last Raycast.
    public int HitCount { get; private set; }

    public void SetUpdate(bool update)
    {
        _update = update;
    }

    public void RefreshMainCamera()
    {
    }

    public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
    {
        int before = resultAppendList.Count;
        if (_update)
        {
            base.Raycast(eventData, resultAppendList);
        }
        HitCount = resultAppendList.Count - before;
    }
}
