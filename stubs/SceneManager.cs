// Stands in for the Unity engine: scenes, which the host side registers in build order, each with its
// name and the method that makes its objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
        public string path => "Assets/Scenes/" + name + ".unity";
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action make)> scenes = new List<(string, Action)>();
        static int active = -1;
        static int pending = -1;

        public static void Register(string name, Action make)
        {
            scenes.Add((name, make));
        }

        public static Scene GetActiveScene() => new Scene { name = active < 0 ? null : scenes[active].name, buildIndex = active };

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Count)
            {
                Debug.LogError("The scene couldn't be loaded: it is not in the build.");
                return;
            }
            pending = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(scenes.FindIndex(s => s.name == sceneName));
        }

        /// <summary>
        /// Every object of the current scene is destroyed, OnDestroy included, before the next
        /// scene's objects are made.
        /// </summary>
        internal static void LoadPending()
        {
            if (pending < 0)
            {
                return;
            }
            active = pending;
            pending = -1;
            Engine.doomed.AddRange(Engine.objects);
            Engine.DestroyDoomed();
            scenes[active].make();
        }
    }
}
