using UnityEngine;

/// <summary>
/// Hands the scene's audio sources, clips and listener to the static manager, whose Start reads
/// them by array position.
/// </summary>
public class SoundManagerStarter : MonoBehaviour
{
    [Header("AudioSources")]
    [SerializeField] private AudioSource ambiant;
    [Header("AudioSources")]
    [SerializeField] private AudioSource menu;
    [Header("AudioSources")]
    [SerializeField] private AudioSource flower1;
    [Header("AudioSources")]
    [SerializeField] private AudioSource flower2;
    [Header("AudioSources")]
    [SerializeField] private AudioSource flower3;
    [Header("AudioSources")]
    [SerializeField] private AudioSource shroom1;
    [Header("AudioSources")]
    [SerializeField] private AudioSource shroom2;
    [Header("AudioSources")]
    [SerializeField] private AudioSource shroom3;

    [Header("AudioClips")]
    [SerializeField] private AudioClip ambiance;
    [Header("AudioClips")]
    [SerializeField] private AudioClip victory;
    [Header("AudioClips")]
    [SerializeField] private AudioClip bloomF;
    [Header("AudioClips")]
    [SerializeField] private AudioClip bloomM;
    [Header("AudioClips")]
    [SerializeField] private AudioClip deathF;
    [Header("AudioClips")]
    [SerializeField] private AudioClip deathM;
    [Header("AudioClips")]
    [SerializeField] private AudioClip button_smash;

    [Header("AudioListener (Main Camera)")]
    [SerializeField] private AudioListener listener;

    // Start is called before the first frame update
    void Start()
    {
        // The menu source keeps the click clip permanently; PlayMenuSound only calls Play on it.
        menu.clip = button_smash;
        // Order matters: sources must be ambiant, menu, three flower, three shroom; clips
        // ambiance, victory, bloomF, bloomM, deathF, deathM, button_smash.
        manager.Start(new AudioSource[] { ambiant, menu, flower1, flower2, flower3, shroom1, shroom2, shroom3 }, new AudioClip[] { ambiance, victory, bloomF, bloomM, deathF, deathM, button_smash }, listener);
    }

}
