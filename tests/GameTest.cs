using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine's state is static: each test starts from a seeded random, no button held and no quit
/// asked, loads the example's scene that it needs, and plays it through the example's commands.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Random.InitState(7);
        Input.mouseButton = false;
        Application.quitRequested = false;
    }

    protected static TestManager Level => TestManager.Instance;

    protected static string Do(string line) => Commands.Do(line);

    protected static T Find<T>() where T : MonoBehaviour => Object.FindObjectsOfType<T>()[0];

    /// <summary>
    /// Loads a level and plays through its opening fade, and on Level1 its tutorial.
    /// </summary>
    protected static void Play(int buildIndex)
    {
        Scenes.Load(buildIndex);
        Do("wait 4");
        Do("click ok");
        Do("wait 1");
    }

    /// <summary>
    /// Takes the rope at its rest and pulls the pointer down to y.
    /// </summary>
    protected static void PullRope(int y)
    {
        Do("mouse 1850 950");
        Do("press rope");
        Do("mouse 1850 " + y);
    }
}
