/*
 * Static audio hub. Start must run first: it stores the sources and clips by fixed array position
 * and starts the looping ambient track, and every Play method called before that dereferences
 * null. Flower and mushroom sounds each use three sources chosen by the caller's index, and each
 * play swaps the clip and restarts that source, cutting off whatever it was playing.
 */
using UnityEngine;

public static class manager
{
    [SerializeField] static private AudioSource ambiant;
    [SerializeField] static private AudioSource menu;
    [SerializeField] static private AudioSource flower1;
    [SerializeField] static private AudioSource flower2;
    [SerializeField] static private AudioSource flower3;
    [SerializeField] static private AudioSource shroom1;
    [SerializeField] static private AudioSource shroom2;
    [SerializeField] static private AudioSource shroom3;

    [SerializeField] static private AudioClip ambiance;
    [SerializeField] static private AudioClip victory;
    [SerializeField] static private AudioClip bloomF;
    [SerializeField] static private AudioClip bloomM;
    [SerializeField] static private AudioClip deathF;
    [SerializeField] static private AudioClip deathM;
    [SerializeField] static private AudioClip DnD;
    [SerializeField] static private AudioClip button_smash;

    static private AudioListener listener;

    static private AudioSource[] flowers;
    static private AudioSource[] shrooms;

    /// <summary>
    /// sources needs at least 8 entries and clips at least 7; fewer throw IndexOutOfRangeException
    /// during assignment.
    /// </summary>
    static public void Start(AudioSource[] sources, AudioClip[] clips, AudioListener listener_for_mute)
    {
        ambiant = sources[0];
        menu = sources[1];
        flower1 = sources[2];
        flower2 = sources[3];
        flower3 = sources[4];
        shroom1 = sources[5];
        shroom2 = sources[6];
        shroom3 = sources[7];

        ambiance = clips[0];
        victory = clips[1];
        bloomF = clips[2];
        bloomM = clips[3];
        deathF = clips[4];
        deathM = clips[5];
        button_smash = clips[6];

        listener = listener_for_mute;


        flowers = new AudioSource[] { flower1, flower2, flower3};
        shrooms = new AudioSource[] { shroom1, shroom2, shroom3};

        PlayAmbiantMusic();
    }

    /// <summary>
    /// Victory reuses the ambient source without looping and replaces the ambient track;
    /// PlayAmbiantMusic restores the loop.
    /// </summary>
    static public void PlayVictory()
    {
        ambiant.clip = victory;
        ambiant.loop = false;
        ambiant.Play();
    }

    static public void PlayAmbiantMusic()
    {
        ambiant.clip = ambiance;
        ambiant.loop = true;
        ambiant.Play();
    }

    static public void PlayMenuSound()
    {
        // Plays whatever clip the menu source already holds; this method never sets one.
        menu.Play();
    }

    /// <summary>
    /// source_index must be 0, 1 or 2 because flowers holds three sources; any other value throws.
    /// </summary>
    static public void PlayFlowerBloom(int source_index)
    {
        flowers[source_index].clip = bloomF;
        flowers[source_index].Play();
    }
    static public void PlayFlowerDeath(int source_index)
    {
        flowers[source_index].clip = deathF;
        flowers[source_index].Play();
    }
    static public void PlayMushroomBloom(int source_index)
    {
        shrooms[source_index].clip = bloomM;
        shrooms[source_index].Play();
    }
    static public void PlayMushroomDeath(int source_index)
    {
        shrooms[source_index].clip = deathM;
        shrooms[source_index].Play();
    }

    static public void MuteUnmute()
    {
        // Disabling the listener silences all scene audio while the sources keep playing; a second
        // call turns it back on.
        listener.enabled = !listener.enabled;
    }
}
