/*
 * Keyboard mover: the arrow keys translate along local x and y, w and s along local z, and a and d
 * yaw the object at 90 degrees per second.
 */
using UnityEngine;

public class MoveThingTest : MonoBehaviour
{
    public double speed = 10d;

    public void Start()
    {
    }

    public void Update()
    {
        // Distances scale by Time.deltaTime, so speed is in units per second; speed 10 at 0.02 s
        // per frame moves 0.2 each frame. Holding opposite keys cancels out.
        if (Input.GetKey("right"))
            transform.Translate((float)(speed * Time.deltaTime), 0, 0);
        if (Input.GetKey("left"))
            transform.Translate((float)(-speed * Time.deltaTime), 0, 0);
        if (Input.GetKey("up"))
            transform.Translate(0, (float)(speed * Time.deltaTime), 0);
        if (Input.GetKey("down"))
            transform.Translate(0, (float)(-speed * Time.deltaTime), 0);
        if (Input.GetKey("w"))
            transform.Translate(0, 0, (float)(speed * Time.deltaTime));
        if (Input.GetKey("s"))
            transform.Translate(0, 0, (float)(-speed * Time.deltaTime));

        if (Input.GetKey("d"))
            transform.Rotate(0, 90 * Time.deltaTime, 0);
        if (Input.GetKey("a"))
            transform.Rotate(0, -90 * Time.deltaTime, 0);
    }
}
