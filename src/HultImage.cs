/*
 * Animates one damage overlay: each frame its alpha pulses and it scrolls downward, wrapping back
 * to the top at a new random speed.
 */
using UnityEngine;

namespace TELRATO
{
public class HultImage : MonoBehaviour
{
    RectTransform   RT;
    UnityEngine.UI.Image   Img;

    float fElapsedTime = 0;
    public float Velocity = 1000;
    public float VelocityMax = 1200;
    public float VelocityMin = 400;
    float Height = 720;
    // Use this for initialization
    void Start()
    {
        RT = GetComponent<RectTransform>();
        Img = GetComponent<UnityEngine.UI.Image>();
        // Example: a 720-high canvas and a 200-high image give a wrap point of -920.
        Height = -InGameUI.hudCanvasRect.height - RT.rect.height;
    }

    /// <summary>
    /// 알파값 조절 사인파 타입
    /// </summary>
    void UpdateAlpha()
    {
        if (Img == null)
            return;
        fElapsedTime += Time.deltaTime * 2;
        // Alpha is (cos(t)+1)/2 with t advancing 2 per second, clamped to 0.3..1: t 0 gives 1, t
        // π/2 gives 0.5, and t π gives 0, raised to 0.3.
        float Force = Mathf.Cos(fElapsedTime) + 1;
        float Result = Force / 2;
        Result = Mathf.Clamp(Result, 0.3f, 1.0f);

        Color cur = Img.color;
        cur.a = Result;
        Img.color = cur;
    }

    void UpdatePosition()
    {
        Vector3 curPosition = RT.anchoredPosition;

        curPosition += (-Vector3.up * Time.deltaTime * Velocity);

        if (curPosition.y < Height)
        {
            // Each wrap draws a new speed between VelocityMin and VelocityMax and restarts at y 0.
            Velocity = Random.Range(VelocityMin, VelocityMax);
            curPosition.y = 0;
        }
        RT.anchoredPosition = curPosition;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateAlpha();
        UpdatePosition();
    }
}
}
