/*
 * Hands the scene's audio sources, clips and camera listener to the static manager once at
 * startup; the manager then starts the looping ambient track.
 */
using UnityEngine;

public class SoundManagerStarter : MonoBehaviour
{
    [Header("AudioSources")]
    [SerializeField] private AudioSource ambiant;
    [SerializeField] private AudioSource menu;
    [SerializeField] private AudioSource flower1;
    [SerializeField] private AudioSource flower2;
    [SerializeField] private AudioSource flower3;
    [SerializeField] private AudioSource shroom1;
    [SerializeField] private AudioSource shroom2;
    [SerializeField] private AudioSource shroom3;

    [Header("AudioClips")]
    [SerializeField] private AudioClip ambiance;
    [SerializeField] private AudioClip victory;
    [SerializeField] private AudioClip bloomF;
    [SerializeField] private AudioClip bloomM;
    [SerializeField] private AudioClip deathF;
    [SerializeField] private AudioClip deathM;
    [SerializeField] private AudioClip button_smash;

    [Header("AudioListener (Main Camera)")]
    [SerializeField] private AudioListener listener;

    // Start is called before the first frame update
    void Start()
    {
        // The menu source keeps this clip, because manager.PlayMenuSound plays the menu source
        // without setting a clip.
        menu.clip = button_smash;
        // Array order matters: manager.Start reads sources by index 0 to 7 and clips by index 0 to
        // 6, so reordering or dropping an entry shifts every assignment.
        manager.Start(new AudioSource[] { ambiant, menu, flower1, flower2, flower3, shroom1, shroom2, shroom3 }, new AudioClip[] { ambiance, victory, bloomF, bloomM, deathF, deathM, button_smash }, listener);
    }

}
