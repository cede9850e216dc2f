/*
 * Pushes the inspector's light direction and radius to the detector every frame, and turns and
 * scales the light sprite to match; a radius of 10 gives a scale of 0.5.
 */
using UnityEngine;

public class LightManager : MonoBehaviour
{
    [SerializeField] public float f_lightRadius = 10f;
    [Range(0,359)] public float f_lightDirection;
    [SerializeField] public GameObject go_LightDetector;
    [SerializeField] public GameObject go_LightSource;
    float f_LightDetectorRotation;
    Vector3 tf_LightSourceTransform;
    void Update()
    {
        go_LightDetector.GetComponent<LightDetector>().fovDirection = f_lightDirection;
        go_LightDetector.GetComponent<LightDetector>().fovRadius = f_lightRadius;
        go_LightSource.transform.eulerAngles = new Vector3(0,0,f_lightDirection);
        go_LightSource.transform.localScale = new Vector3(f_lightRadius/20,f_lightRadius / 20, 0);
    }
}
