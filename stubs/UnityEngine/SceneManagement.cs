// Stand-in for the Unity engine: scenes (UnityEngine.SceneManagement). Scenes are built in code by
// builders that the start registers, in build index order; a load happens at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        private static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        private static Scene active = new Scene { buildIndex = -1 };
        internal static int pending = -1;

        // Stand-in: the next build index is a scene made by build.
        public static void Register(string name, Action build) => scenes.Add((name, build));

        public static void LoadScene(string sceneName) => LoadScene(scenes.FindIndex(s => s.name == sceneName));

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static Scene GetActiveScene() => active;

        internal static void Build()
        {
            active = new Scene { name = scenes[pending].name, buildIndex = pending };
            pending = -1;
            PlayerLoop.loading++;
            try
            {
                scenes[active.buildIndex].build();
            }
            finally
            {
                PlayerLoop.loading--;
            }
        }

        internal static void Reset()
        {
            scenes.Clear();
            active = new Scene { buildIndex = -1 };
            pending = -1;
        }
    }
}
