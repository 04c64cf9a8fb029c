/*
 * Spins the object each frame by the per-axis degrees-per-second vector, scaled by RotationSpeed
 * and frame time.
 */
using UnityEngine;

public class SimpleRotation : MonoBehaviour
{
    public float RotateX;
    public float RotateY;
    public float RotateZ;

    public float RotationSpeed = 1f;

    void Start()
    {
    }

    void Update()
    {
        transform.eulerAngles += new Vector3(RotateX, RotateY, RotateZ) * RotationSpeed * Time.deltaTime;
    }
}
