// Stand-in for R2API, the modding library: the parts that the plugin calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using RoR2;
using UnityEngine;

namespace R2API {
    public class R2API { public const string PluginGUID = "com.bepis.r2api"; }

    public static class PrefabAPI { }
    public static class SurvivorAPI { }

    public class AssetBundleResourcesProvider {
        public readonly string ModPrefix;
        internal readonly AssetBundle bundle;

        public AssetBundleResourcesProvider(string prefix, AssetBundle bundle) {
            ModPrefix = prefix;
            this.bundle = bundle;
        }
    }

    public static class ResourcesAPI {
        static readonly Dictionary<string, AssetBundleResourcesProvider> providers = new Dictionary<string, AssetBundleResourcesProvider>();

        public static void AddProvider(AssetBundleResourcesProvider provider) => providers[provider.ModPrefix] = provider;

        internal static T Load<T>(string path) where T : UnityEngine.Object, new() {
            int colon = path.IndexOf(':');
            return colon > 0 && providers.TryGetValue(path.Substring(0, colon), out AssetBundleResourcesProvider provider)
                ? provider.bundle.LoadAsset<T>(path.Substring(colon + 1)) : null;
        }
    }

    public static class LoadoutAPI {
        public class SkinDefInfo {
            public Sprite Icon;
            public string Name, NameToken, UnlockableName;
            public GameObject RootObject;
            public SkinDef[] BaseSkins;
            public SkinDef.GameObjectActivation[] GameObjectActivations;
            public CharacterModel.RendererInfo[] RendererInfos;
            public SkinDef.MeshReplacement[] MeshReplacements;
            public SkinDef.ProjectileGhostReplacement[] ProjectileGhostReplacements;
            public SkinDef.MinionSkinReplacement[] MinionSkinReplacements;
        }

        // A small picture of four parts, clockwise from the top, one colour each.
        public static Sprite CreateSkinIcon(Color top, Color right, Color bottom, Color left) =>
            new Sprite { pixels = new[] { top, right, bottom, left } };

        /// <summary>
        /// R2API's own CreateNewSkinDef also copies the root object, unlockable name, object
        /// activations, and projectile ghost and minion replacements; this stub drops them and sets
        /// only the fields listed here.
        /// </summary>
        public static SkinDef CreateNewSkinDef(SkinDefInfo info) => new SkinDef {
            name = info.Name, nameToken = info.NameToken, icon = info.Icon,
            baseSkins = info.BaseSkins, rendererInfos = info.RendererInfos, meshReplacements = info.MeshReplacements
        };
    }
}

namespace R2API.Utils {
    public class R2APISubmoduleDependency : Attribute {
        public R2APISubmoduleDependency(params string[] submodules) { }
    }

    public static class Reflection {
        const BindingFlags Static = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static T GetFieldValue<T>(Type type, string name) => (T)type.GetField(name, Static).GetValue(null);

        public static void SetFieldValue<T>(Type type, string name, T value) => type.GetField(name, Static).SetValue(null, value);
    }
}
