/*
 * Moves the object each frame around a circle of radius Spread in the XY plane around centerPoint,
 * at a fixed z offset. timer is the angle in radians: it starts at AngleOffset degrees and
 * advances by rotSpeed per second.
 */
using UnityEngine;

public class Orbit : MonoBehaviour {

    public float Spread;
    public float zOffset;
    public float AngleOffset;
    public Transform centerPoint;

    public float rotSpeed;
    public bool rotateClockwise;
    private float timer; 

    void Start() {
        timer = Mathf.Deg2Rad * AngleOffset;
    }

    void Update() {

        timer += Time.deltaTime * rotSpeed;
        Rotate();
    }

    private void Rotate() {
        if (rotateClockwise) {
            // Negating x mirrors the circle, which reverses the direction of travel and moves the
            // starting point to the opposite side, so angle 0 sits at -Spread.
            float x = -Mathf.Cos(timer) * Spread;
            float y = Mathf.Sin(timer) * Spread;
            Vector3 newVec = new Vector3(x, y, zOffset);
            transform.position = newVec + centerPoint.position;
        } 
        else {
            float x = Mathf.Cos(timer) * Spread;
            float y = Mathf.Sin(timer) * Spread;
            Vector3 newVec = new Vector3(x, y, zOffset);
            transform.position = newVec + centerPoint.position;
        }
    }
}
