/// <summary>
/// TestCamera's zoom; global like TestCamera.
/// </summary>
public enum EZoomState
{
    None,
    ZoomIn,
    ZoomOut,
}
