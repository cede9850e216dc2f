/*
 * Mutes or restores all game sound through the global listener volume, and shows whichever of the
 * two button objects offers the opposite action.
 */
using UnityEngine;

public class AudioButton : MonoBehaviour
{
    private Camera cam;
    public GameObject onB;
    public GameObject offB;

    void Start()
    {
        cam = Camera.main;
    }

    public void MuteAudio()
    {
        AudioListener.volume = 0f;
        offB.SetActive(true);
        onB.SetActive(false);
    }
    
    public void ActivateAudio()
    {
        AudioListener.volume = 1f;
        offB.SetActive(false);
        onB.SetActive(true);
    }
}
