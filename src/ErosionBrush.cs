/*
 * Holds the settings for a terrain brush as public fields that Unity saves with the scene. These
 * cover the target terrain, brush size, falloff and spacing, erosion and sediment opacity with
 * their channel indices, and references to an erosion generator and a noise generator.
 * ExecuteInEditMode makes Unity run the component's callbacks in the editor as well as in play
 * mode. The icon textures are marked NonSerialized, so they are not saved and are empty again
 * after a reload.
 */
using UnityEngine;
using UnityEngine.Rendering;

[ExecuteInEditMode]
public class ErosionBrush : MonoBehaviour
{
	public Terrain terrain;

	public bool paint = false;
	public bool wasPaint = false;
	public bool hydraulic = true;
	public bool moveDown = false;
	public float brushSize = 50;
	public float brushFallof = 0.6f;
	public float brushSpacing = 0.15f;
	public float erosionOpacity = 0.5f;
	public bool paintErosion = false;
	public int erosionChannel = 0;
	public float sedimentOpacity = 0.5f;
	public bool paintSediment = false;
	public int sedimentChannel = 0;

	public ErosionBrushErosion erosionGenerator = null;
	/// <summary>
	/// ErosionBrushNoise is marked Serializable, so its seed and shape settings are stored inline
	/// with this component.
	/// </summary>
	public ErosionBrushNoise noiseGenerator = null;

	public Transform moveTfm;
	public bool gen = false;
	public bool undo = false;
	public int guiApplyIterations = 1;



	// Gizmo
	public Color guiBrushColor = new Color(1, 0.7f, 0.3f);
	public float guiBrushThickness = 4;
	public int guiBrushNumCorners = 32;

	// GUI
	[System.NonSerialized]
	public Texture2D guiHydraulicIcon;
	[System.NonSerialized]
	public Texture2D guiWindIcon;
	[System.NonSerialized]
	public Texture2D guiPluginIcon;
	public int[] guiChannels;
	public string[] guiChannelNames;

    // Undo
	public bool recordUndo = true;

	// Misc
	public bool unity5positioning = false;
	public bool focusOnBrush = true;



	public bool guiShowTextures = false;
	public bool guiShowGlobal = false;
	public bool guiShowSettings = false;
	public bool guiShowAbout = false;



	public void EditorUpdate()
	{


	}



    public void RefreshTerrainGui()
	{

				

    }

    public void OnDrawGizmos()
    {

    }

}
