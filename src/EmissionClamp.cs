/*
 * Pulses the alpha of this renderer's _EmissionColor between minVal and maxVal at speed units per
 * second. Start caches the material instance, the property ID and the starting color. Update moves
 * cur up or down, turns back past a bound and writes the color with cur as its alpha.
 */
using UnityEngine;

public class EmissionClamp : MonoBehaviour
{
    private Material mat;
    private int idTint;
    public float minVal;
    public float maxVal = 1;
    public float speed = 1;
    private float cur;
    Color color = new Color();
    bool increase = true;

    void Start()
    {
        mat = this.GetComponent<Renderer>().material;
        idTint = Shader.PropertyToID("_EmissionColor");
        color = mat.GetColor(idTint);
        cur = minVal;
    }

    void Update()
    {
        if (increase)
        {
            cur += Time.deltaTime * speed;
        }
        else if (!increase)
        {
            cur -= Time.deltaTime * speed;
        }

        // The direction flips only after cur passes a bound, so it can overshoot by up to one
        // frame's step.
        if (maxVal < cur)
        {
            increase = false;
        }
        if (minVal > cur)
        {
            increase = true;
        }

        color.a = cur;

        mat.SetColor(idTint, color);
    }
}
