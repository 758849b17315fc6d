// Stand-in for UnityEngine, the engine: a plain object tree, and asset bundles that list their asset paths.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object { public string name; }
    public class Component : Object { public GameObject gameObject; }
    public class MonoBehaviour : Component { }
    public class ScriptableObject : Object { }
    public class Renderer : Component { }
    public class Material : Object { }
    public class Mesh : Object { }
    public class Sprite : Object { public Color[] pixels; }

    public struct Color {
        public float r, g, b;

        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; }

        public static Color magenta => new Color(1f, 0f, 1f);
    }

    public class GameObject : Object {
        public bool activeSelf = true;
        readonly List<Component> components = new List<Component>();
        readonly List<GameObject> children = new List<GameObject>();

        public GameObject(string name, GameObject parent = null) {
            this.name = name;
            parent?.children.Add(this);
        }

        // As in Unity, the new component's Awake runs at once.
        public T AddComponent<T>() where T : Component, new() {
            T component = new T { gameObject = this, name = name };
            components.Add(component);
            typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            return component;
        }

        // This object's components, then each child's, depth first.
        public T[] GetComponentsInChildren<T>(bool includeInactive) {
            if (!activeSelf && !includeInactive) return new T[0];
            return components.OfType<T>().Concat(children.SelectMany(child => child.GetComponentsInChildren<T>(includeInactive))).ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();
    }

    public class AssetBundle : Object {
        readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        // The bundle is a list of asset paths, one a line.
        public static AssetBundle LoadFromStream(Stream stream) {
            AssetBundle bundle = new AssetBundle();
            foreach (string path in new StreamReader(stream).ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)) {
                bundle.assets[path] = null;
            }
            return bundle;
        }

        // A blank asset named after the file, the same one on each load.
        public T LoadAsset<T>(string name) where T : Object, new() {
            if (!assets.TryGetValue(name, out Object asset)) return null;
            if (asset == null) assets[name] = asset = new T { name = Path.GetFileNameWithoutExtension(name) };
            return asset as T;
        }
    }

    public static class Resources {
        // R2API's hook answers "@Prefix:path" from the provider added under @Prefix.
        public static T Load<T>(string path) where T : Object, new() => R2API.ResourcesAPI.Load<T>(path);
    }
}

namespace UnityEngine.Rendering {
    public enum ShadowCastingMode { Off, On }
}
