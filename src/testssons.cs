/*
 * Debug keys for the sound manager; the else-if chain fires at most one sound per frame.
 */
using UnityEngine;

public class testssons : MonoBehaviour
{
    // Update is called once per frame
    private void Update()
    {
        // Axes are read while held, so holding one restarts its sound every frame.
        if (Input.GetAxis("Jump") > 0)
        {
            manager.PlayAmbiantMusic();
        }
        else if (Input.GetAxis("Horizontal") > 0)
        {
            manager.PlayFlowerBloom(0);
        }
        else if (Input.GetAxis("Horizontal") < 0)
        {
            manager.PlayMushroomDeath(2);
        }
        else if (Input.GetKeyDown(KeyCode.S))
        {
            manager.MuteUnmute();
        }
    }
}
