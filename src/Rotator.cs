/*
 * Spins its object each frame about one local axis, picked by the rotation field, at rotateSpeed
 * degrees per second scaled by frame time.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    public enum RotateAxis
    {
        Xaxis,
        Yaxis,
        Zaxis
    }

    public int rotateSpeed;
    private int value;
    public Rotator.RotateAxis rotation;   

    private void Update()
    {
        switch (rotation)
        {
            case RotateAxis.Xaxis:
                // For example, rotateSpeed 90 with a 0.02 s frame turns the object 1.8 degrees
                // that frame.
                this.transform.Rotate(Vector3.right, this.rotateSpeed * Time.deltaTime);
                break;
            case RotateAxis.Yaxis:
                this.transform.Rotate(Vector3.up, this.rotateSpeed * Time.deltaTime);
                break;
            case RotateAxis.Zaxis:
                this.transform.Rotate(Vector3.forward, this.rotateSpeed * Time.deltaTime);
                break;
        }
    }
}
