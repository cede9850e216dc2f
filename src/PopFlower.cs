/*
 * Counts one flower in the gauge from Start until the object is destroyed.
 */
using UnityEngine;

public class PopFlower : MonoBehaviour
{
    private void Start()
    {
        TestManager.Instance.GrowFlower(1);
    }

    private void OnDestroy()
    {
        TestManager.Instance.GrowFlower(-1);
    }
}
