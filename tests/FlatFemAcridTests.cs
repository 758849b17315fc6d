/*
 * Checks the plugin against the stubs: that its bundle answers Resources.Load under the
 * "@FlatFemAcrid" prefix, and that once both catalogues start up, Acrid's skins are the default
 * followed by the plugin's two, each based on the default and giving the two mesh renderers new
 * materials and meshes.
 */
using System.Linq;
using RoR2;
using UnityEngine;
using Xunit;

public class FlatFemAcridTests {
    // Each Awake adds a hook, so the plugin is added once, as the loader adds it.
    static FlatFemAcridTests() => new GameObject("FlatFemAcrid").AddComponent<FlatFemAcrid.FlatFemAcrid>();

    [Fact]
    public void AwakeServesTheBundleUnderItsPrefix() {
        Assert.Equal("acridBody", Resources.Load<Material>("@FlatFemAcrid:Assets/Com/acrid/acridBody.mat").name);
        Assert.Equal("CrocoMeshEdit", Resources.Load<Mesh>("@FlatFemAcrid:Assets/Com/acrid/CrocoMeshEdit.mesh").name);
        Assert.Null(Resources.Load<Material>("@FlatFemAcrid:Assets/Com/acrid/missing.mat"));
    }

    [Fact]
    public void SurvivorCatalogInitAddsBothSkinsAfterTheDefault() {
        BodyCatalog.Init();
        SurvivorCatalog.Init();
        GameObject body = SurvivorCatalog.GetSurvivorDef(SurvivorIndex.Croco).bodyPrefab;
        // Passing true includes the inactive AcidDrip, so the order is AcidGlow, AcidDrip,
        // CrocoMesh, CrocoSpineMesh, and renderers[2..4] picks the two meshes.
        Renderer[] renderers = body.GetComponentsInChildren<Renderer>(true);
        SkinDef[] skins = BodyCatalog.GetBodySkins(BodyCatalog.FindBodyIndex(body));
        // Same instance, so the plugin must store its enlarged array both on the controller and in
        // the catalogue.
        Assert.Same(body.GetComponentInChildren<ModelSkinController>().skins, skins);
        Assert.Equal(new[] { "skinCrocoDefault", "FLATFEMACRID_SKIN", "FLATFEMALBINBOACRID_SKIN" }, skins.Select(skin => skin.name));
        Material spines = Resources.Load<Material>("@FlatFemAcrid:Assets/Com/acrid/spines.mat");
        foreach ((SkinDef skin, string bodyMaterial) in new[] { (skins[1], "acridBody"), (skins[2], "acridBodyAlt") }) {
            Assert.Same(skins[0], Assert.Single(skin.baseSkins));
            Assert.Equal(renderers[2..4], skin.rendererInfos.Select(info => info.renderer));
            Assert.Equal(renderers[2..4], skin.meshReplacements.Select(mesh => mesh.renderer));
            Assert.Equal(bodyMaterial, skin.rendererInfos[0].defaultMaterial.name);
            Assert.Same(spines, skin.rendererInfos[1].defaultMaterial);
            Assert.Equal(new[] { "CrocoMeshEdit", "CrocoSpineMeshModified" }, skin.meshReplacements.Select(mesh => mesh.mesh.name));
        }
    }
}
