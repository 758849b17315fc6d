// Stand-in for the game (RoR2) and its hook assembly (On.RoR2): Acrid's body and the two catalogues.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;

namespace RoR2 {
    public enum SurvivorIndex { Croco }

    public class SurvivorDef { public GameObject bodyPrefab; }

    public class SkinDef : ScriptableObject {
        public Sprite icon;
        public string nameToken;
        public SkinDef[] baseSkins;
        public CharacterModel.RendererInfo[] rendererInfos = { };
        public MeshReplacement[] meshReplacements = { };

        public struct GameObjectActivation { }

        public struct MeshReplacement {
            public Renderer renderer;
            public Mesh mesh;
        }

        public struct ProjectileGhostReplacement { }
        public struct MinionSkinReplacement { }
    }

    public class CharacterModel {
        public struct RendererInfo {
            public Renderer renderer;
            public Material defaultMaterial;
            public ShadowCastingMode defaultShadowCastingMode;
            public bool ignoreOverlays;
        }
    }

    public class ModelSkinController : MonoBehaviour { public SkinDef[] skins; }

    public static class BodyCatalog {
        static GameObject[] bodyPrefabs;
        static SkinDef[][] skins;

        // Acrid's body: a model with the skin controller and four renderers, the second inactive.
        public static void Init() {
            // The game's BodyCatalog.Init loads every body prefab from its resources; this stub
            // builds only Acrid's body, so FindBodyIndex gives -1 for any other prefab and
            // GetBodySkins then throws.
            GameObject body = new GameObject("CrocoBody");
            GameObject model = new GameObject("mdlCroco", body);
            foreach (string part in new[] { "AcidGlow", "AcidDrip", "CrocoMesh", "CrocoSpineMesh" }) {
                new GameObject(part, model).AddComponent<Renderer>().gameObject.activeSelf = part != "AcidDrip";
            }
            model.AddComponent<ModelSkinController>().skins = new[] { new SkinDef { name = "skinCrocoDefault", nameToken = "DEFAULT_SKIN" } };
            bodyPrefabs = new[] { body };
            skins = bodyPrefabs.Select(prefab => prefab.GetComponentInChildren<ModelSkinController>().skins).ToArray();
        }

        public static int FindBodyIndex(GameObject bodyPrefab) => Array.IndexOf(bodyPrefabs, bodyPrefab);

        public static GameObject FindBodyPrefab(string name) => bodyPrefabs.FirstOrDefault(prefab => prefab.name == name);

        public static SkinDef[] GetBodySkins(int bodyIndex) => skins[bodyIndex];
    }

    public static class SurvivorCatalog {
        static readonly SurvivorDef[] survivorDefs = new SurvivorDef[1];

        public static SurvivorDef GetSurvivorDef(SurvivorIndex index) => survivorDefs[(int)index];

        /// <summary>
        /// The game's SurvivorCatalog.Init registers every survivor; here only Croco's entry is
        /// filled, and GetSurvivorDef gives null for it until Init has run.
        /// </summary>
        public static void Init() => On.RoR2.SurvivorCatalog.Run(() => {
            survivorDefs[(int)SurvivorIndex.Croco] = new SurvivorDef { bodyPrefab = BodyCatalog.FindBodyPrefab("CrocoBody") };
        });
    }
}

namespace On.RoR2 {
    public static class SurvivorCatalog {
        public delegate void orig_Init();
        public delegate void hook_Init(orig_Init orig);

        public static event hook_Init Init;

        // Each hook wraps the ones added before it, the first wrapping the original.
        internal static void Run(orig_Init original) =>
            (Init?.GetInvocationList() ?? new Delegate[0]).Cast<hook_Init>().Aggregate(original, (inner, hook) => () => hook(inner))();
    }
}
