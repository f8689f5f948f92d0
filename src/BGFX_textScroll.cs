/*
 * Scrolls texture offsets on this object's renderer. Each frame the U and V offsets are the start
 * offset plus speed times real time since startup, wrapped with modulo 1, and are written to every
 * named texture property. sharedMat chooses the shared material, which other renderers may also
 * use, or this renderer's own material.
 */
using UnityEngine;

public class BGFX_textScroll : MonoBehaviour
{
    public float USpeed;
    public float VSpeed;
    public float uOffset;
    public float vOffset;
    public string[] texNames = { "_MainTex" };
    public bool randomStartOffsetU;
    public bool randomStartOffsetV;
    private Vector2 offset;

    private float uOff;
    private float vOff;
    public bool sharedMat;

    void Start()
    {
        if (randomStartOffsetU)
        {
            // Adds a random start phase in 0..1 so copies of the effect do not scroll in step.
            uOffset += Random.Range(0, 1f);
        }
        if (randomStartOffsetV)
        {
            vOffset += Random.Range(0, 1f);
        }
    }

    void Update()
    {
        // realtimeSinceStartup ignores timeScale. C# % keeps the sign, so a negative speed gives
        // offsets between -1 and 0.
        uOff = (uOffset + USpeed * Time.realtimeSinceStartup) % 1.0f;
        vOff = (vOffset + VSpeed * Time.realtimeSinceStartup) % 1.0f;

        offset = new Vector2(uOff, vOff);

        if (!sharedMat)
        {
            for (int i = 0; i < texNames.Length; i++)
            {
                // Reading material returns a per-renderer instance, so the change stays on this
                // object.
                GetComponent<Renderer>().material.SetTextureOffset(texNames[i], offset);
            }
        }
        else
        {
            for (int i = 0; i < texNames.Length; i++)
            {
                GetComponent<Renderer>().sharedMaterial.SetTextureOffset(texNames[i], offset);
            }
        }
    }
}
