// Stand-in for Unity's UnityEngine.SceneManagement: scenes are builder delegates registered by the game
// (RegisterScene, stand-in only); loading destroys the current scene's objects and runs the builder.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static void RegisterScene(string name, Action build) { builders[name] = build; }

        public static void LoadScene(string sceneName)
        {
            if (!builders.TryGetValue(sceneName, out Action build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
                return;
            }
            Engine.DestroyAllNow();
            try { build(); }
            catch (Exception e) { Engine.Report(e); }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            SceneLoadOperation op = new SceneLoadOperation { sceneName = sceneName };
            Engine.sceneOps.Add(op);
            return op;
        }

        // End of each frame: progress climbs to 0.9 over two frames; then, once allowed, the scene is switched.
        internal static void StepLoads()
        {
            foreach (AsyncOperation op in Engine.sceneOps.ToArray())
            {
                if (op._isDone) { Engine.sceneOps.Remove(op); continue; }
                if (op._progress < 0.9f) { op._progress = Math.Min(0.9f, op._progress + 0.45f); continue; }
                if (!op.allowSceneActivation) continue;
                Engine.sceneOps.Remove(op);
                op._progress = 1f;
                op._isDone = true;
                LoadScene(((SceneLoadOperation)op).sceneName);
            }
        }
    }

    internal sealed class SceneLoadOperation : AsyncOperation
    {
        public string sceneName;
    }
}
