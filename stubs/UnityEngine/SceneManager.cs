// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are built by code the host registers. Not the engine; plain behaviour so the game's scripts run.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();

        /// <summary>Host: build creates the scene's root objects.</summary>
        public static void RegisterScene(string name, Action build) => _scenes[name] = build;

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        /// <summary>Next frame: destroys the scene's objects (not DontDestroyOnLoad ones), runs the build, then the operation is done.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!_scenes.TryGetValue(sceneName, out Action build))
                throw new ArgumentException($"Scene '{sceneName}' is not registered.");
            var operation = new AsyncOperation { progress = 0.9f };
            Engine.Post(() =>
            {
                Engine.UnloadScene();
                build();
                operation.progress = 1f;
                operation.isDone = true;
            });
            return operation;
        }
    }
}
