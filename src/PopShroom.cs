/*
 * Counts one mushroom in the gauge from Start until the object is destroyed.
 */
using UnityEngine;

public class PopShroom : MonoBehaviour
{
    private void Start()
    {
        TestManager.Instance.GrowShroom(1);
    }

    private void OnDestroy()
    {
        TestManager.Instance.GrowShroom(-1);
    }
}
