/*
 * Loads an asset bundle embedded in the plugin assembly and registers it as a resource provider
 * under the "@FlatFemAcrid" prefix. After the survivor catalog finishes initializing, it appends
 * two skins to the Croco body's ModelSkinController. It then copies the enlarged skin array into
 * BodyCatalog's "skins" table so the catalog sees the new entries. The provider must be registered
 * before the skin code runs, because every material and mesh path passed to Resources.Load starts
 * with that prefix.
 */
using BepInEx;
using R2API;
using R2API.Utils;
using RoR2;
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering;


namespace FlatFemAcrid {

    [R2APISubmoduleDependency(nameof(PrefabAPI), nameof(LoadoutAPI), nameof(SurvivorAPI), nameof(ResourcesAPI))]
    [BepInDependency(R2API.R2API.PluginGUID, BepInDependency.DependencyFlags.HardDependency)]
    [BepInPlugin("com.quavaTo.actest", "Flat Fem Acrid", "1.0.0")]

    public class FlatFemAcrid : BaseUnityPlugin {

        void Awake() {
            // The resource name must match the embedded resource's manifest name exactly, or no
            // bundle stream is found.
            using (Stream assetStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("FlatFemAcrid.femcrid")) {
                AssetBundle bundle = AssetBundle.LoadFromStream(assetStream);
                // Registering this provider lets Resources.Load resolve paths beginning with
                // "@FlatFemAcrid:" from the bundle.
                ResourcesAPI.AddProvider(new AssetBundleResourcesProvider("@FlatFemAcrid", bundle));
            }
            // orig runs first so the survivor definitions and their body prefabs exist before
            // AddFlatFemAcridSkin looks them up.
            On.RoR2.SurvivorCatalog.Init += (orig) => {
                orig();
                AddFlatFemAcridSkin();
            };
            
        }

        void AddFlatFemAcridSkin() {

            GameObject bodyPrefab = SurvivorCatalog.GetSurvivorDef(SurvivorIndex.Croco).bodyPrefab;
            // Inactive renderers are included, so the array order follows the prefab's whole
            // hierarchy; both skins below rely on index 2 holding the body mesh and index 3 the
            // spines.
            Renderer[] renderers = bodyPrefab.GetComponentsInChildren<Renderer>(true);
            // The skins apply to the GameObject holding the skin controller, and this controller's
            // array is what gets extended below.
            ModelSkinController controller = bodyPrefab.GetComponentInChildren<ModelSkinController>();
            GameObject root = controller.gameObject;
            
            // Based on the controller's first skin, so anything not overridden here comes from
            // that skin; the empty arrays add no activations or replacements.
            LoadoutAPI.SkinDefInfo skinFlattie = new LoadoutAPI.SkinDefInfo {
                Icon = LoadoutAPI.CreateSkinIcon(Color.magenta, new Color(0.556f, 0.933f, 0.286f), new Color(0.384f, 0.023f, 0.6f), new Color(0.831f, 0.862f, 0.619f)),
                Name = "FLATFEMACRID_SKIN",
                NameToken = "Flattie",
                RootObject = root,
                UnlockableName = "",
                BaseSkins = new SkinDef[] { controller.skins[0] },
                GameObjectActivations = new SkinDef.GameObjectActivation[0],
                RendererInfos = new CharacterModel.RendererInfo[] {
                    new CharacterModel.RendererInfo {
                        // Renderer 2 gets both a new material and a replacement mesh; renderer 3
                        // is handled the same way with the spine assets.
                        defaultMaterial = Resources.Load<Material>("@FlatFemAcrid:Assets/Com/acrid/acridBody.mat"),
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[2]
                    },
                    new CharacterModel.RendererInfo {
                        defaultMaterial = Resources.Load<Material>("@FlatFemAcrid:Assets/Com/acrid/spines.mat"),
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[3]
                    }
                },
                MeshReplacements = new SkinDef.MeshReplacement[] {
                    new SkinDef.MeshReplacement {
                        mesh = Resources.Load<Mesh>("@FlatFemAcrid:Assets/Com/acrid/CrocoMeshEdit.mesh"),
                        renderer = renderers[2]
                    },
                    new SkinDef.MeshReplacement {
                        mesh = Resources.Load<Mesh>("@FlatFemAcrid:Assets/Com/acrid/CrocoSpineMeshModified.asset"),
                        renderer = renderers[3]
                    }
                },
                ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0],

            };

            // Matches the first skin except for the icon, names and the body material; the spine
            // material and both meshes are shared.
            LoadoutAPI.SkinDefInfo skinAlbino = new LoadoutAPI.SkinDefInfo {
                Icon = LoadoutAPI.CreateSkinIcon( new Color(0.752f, 0.823f, 0.866f), new Color(0.87f, 0.45f, 0.811f), new Color(0.921f, 0.796f, 0.905f), new Color(0.831f, 0.862f, 0.619f)),
                Name = "FLATFEMALBINBOACRID_SKIN",
                NameToken = "Flattie Albino",
                RootObject = root,
                UnlockableName = "",
                BaseSkins = new SkinDef[] { controller.skins[0] },
                GameObjectActivations = new SkinDef.GameObjectActivation[0],
                RendererInfos = new CharacterModel.RendererInfo[] {
                    new CharacterModel.RendererInfo {
                        defaultMaterial = Resources.Load<Material>("@FlatFemAcrid:Assets/Com/acrid/acridBodyAlt.mat"),
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[2]
                    },
                    new CharacterModel.RendererInfo {
                        defaultMaterial = Resources.Load<Material>("@FlatFemAcrid:Assets/Com/acrid/spines.mat"),
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[3]
                    }
                },
                MeshReplacements = new SkinDef.MeshReplacement[] {
                    new SkinDef.MeshReplacement {
                        mesh = Resources.Load<Mesh>("@FlatFemAcrid:Assets/Com/acrid/CrocoMeshEdit.mesh"),
                        renderer = renderers[2]
                    },
                    new SkinDef.MeshReplacement {
                        mesh = Resources.Load<Mesh>("@FlatFemAcrid:Assets/Com/acrid/CrocoSpineMeshModified.asset"),
                        renderer = renderers[3]
                    }
                },
                ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0],

            };

            // Array.Resize allocates a new array and assigns it back to controller.skins, and each
            // new skin takes the last slot; with 3 existing skins, Flattie lands at index 3 and
            // Albino at 4.
            Array.Resize(ref controller.skins, controller.skins.Length + 1);
            controller.skins[controller.skins.Length - 1] = LoadoutAPI.CreateNewSkinDef(skinFlattie);

            Array.Resize(ref controller.skins, controller.skins.Length + 1);
            controller.skins[controller.skins.Length - 1] = LoadoutAPI.CreateNewSkinDef(skinAlbino);

            // BodyCatalog keeps its own per-body skin arrays, and its entry for this body still
            // refers to the array that existed before the resizes.
            SkinDef[][] newSkins = Reflection.GetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins");
            // Overwrite the entry at Croco's body index with the resized array, so the catalog
            // sees both new skins.
            newSkins[BodyCatalog.FindBodyIndex(bodyPrefab)] = controller.skins;
            Reflection.SetFieldValue(typeof(BodyCatalog), "skins", newSkins);
        }
    }
}
