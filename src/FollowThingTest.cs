/*
 * Each frame, places this object at the target's world position scaled by sensitivity, then zeroes
 * its local z.
 */
using UnityEngine;

public class FollowThingTest : MonoBehaviour
{
    public Transform target;
    public double sensitivity = 1d;

    public void Start()
    {
    }

    public void Update()
    {
        transform.localPosition = target.position * (float)sensitivity;
        Vector3 temp = transform.localPosition;
        temp.z = 0;
        transform.localPosition = temp;
    }
}
