/*
 * Turns its object about its local up axis at rotateSpeed degrees per second.
 */
using UnityEngine;

public class TargetIndicatorRotator : MonoBehaviour
{
    public int rotateSpeed;

    private void Update()
    {
        transform.Rotate(Vector3.up, this.rotateSpeed * Time.deltaTime);
    }
}
