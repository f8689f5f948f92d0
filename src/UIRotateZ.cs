using UnityEngine;

public class UIRotateZ : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Spins about the local Z axis at 100 degrees per second.
        this.transform.Rotate(Vector3.forward, Time.deltaTime*100);
    }
}
