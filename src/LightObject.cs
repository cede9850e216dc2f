using UnityEngine;

public class LightObject : MonoBehaviour
{
    [SerializeField] LightDetector lightDetector;

    // Update is called once per frame
    void Update()
    {
        // Keeps the light origin on this object every frame, so dragging it moves the fan.
        lightDetector.SetOrigin(transform.position);
    }
}
