// Stand-in for the Erosion Brush terrain tool (ErosionBrushErosion): the erosion generator's settings, kept by ErosionBrush; it erodes nothing.
[System.Serializable]
public class ErosionBrushErosion
{
}
