// Stand-in for the Unity engine (Resources): Load reads StandInSettings.SrcFolder/Resources. A file at the path (with
// any extension) is a TextAsset; any other path is a placeholder prefab carrying the MonoBehaviour named like the
// path's last part, if there is one. Each asset is made once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static Dictionary<string, Type> behaviours;

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!loaded.TryGetValue(path, out var asset))
            {
                var dir = Path.Combine(StandInSettings.SrcFolder, "Resources", Path.GetDirectoryName(path));
                var name = Path.GetFileName(path);
                var file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault() : null;
                loaded[path] = asset = file != null ? new TextAsset(File.ReadAllBytes(file)) { name = name } : GameObject.CreatePlaceholder(name, ViewType(name));
            }
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        static Type ViewType(string name)
        {
            behaviours ??= typeof(Resources).Assembly.GetTypes().Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition)
                .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());
            return behaviours.TryGetValue(name, out var type) ? type : null;
        }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1 };

        internal static void Clear() => loaded.Clear();
    }
}
