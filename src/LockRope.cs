/*
 * Pins the local z at 162 every frame while keeping x and y.
 */
using UnityEngine;

public class LockRope : MonoBehaviour
{
    void Update()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 162);
    }
}
