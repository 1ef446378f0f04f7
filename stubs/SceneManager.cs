// Stand-in for Unity's SceneManager: a load destroys every root object, then runs the builder the example
// registered for that build index or name. Written for this project; it is not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<object, Action> builders = new Dictionary<object, Action>();
        private static Action pending;

        public static void Add(int buildIndex, string name, Action build)
        {
            builders[buildIndex] = build;
            builders[name] = build;
        }

        public static void LoadScene(int sceneBuildIndex) => Request(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Request(sceneName);

        /// <summary>A load asked for during a frame happens at its end; outside a frame, at once.</summary>
        private static void Request(object key)
        {
            pending = builders[key];
            if (!Engine.inFrame)
            {
                LoadPending();
            }
        }

        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            var build = pending;
            pending = null;
            foreach (var root in Engine.objects.Where(o => o.transform.parent is null && o.transform != Engine.PrefabRoot).ToList())
            {
                Engine.DestroyNow(root);
            }
            build();
        }

        internal static void Clear()
        {
            builders.Clear();
            pending = null;
        }
    }
}
