// The host's part: the plugin loader adds the plugin, then the game starts up.
using System;
using System.Linq;
using RoR2;
using UnityEngine;

// Its Awake runs here, so any hook it adds is in place before SurvivorCatalog.Init runs below.
new GameObject("FlatFemAcrid").AddComponent<FlatFemAcrid.FlatFemAcrid>();
BodyCatalog.Init();
// Must follow BodyCatalog.Init, because its callback finds Acrid's body by name in the list that
// BodyCatalog.Init fills.
SurvivorCatalog.Init();

GameObject body = SurvivorCatalog.GetSurvivorDef(SurvivorIndex.Croco).bodyPrefab;
foreach (SkinDef skin in BodyCatalog.GetBodySkins(BodyCatalog.FindBodyIndex(body))) {
    Console.WriteLine($"{skin.name} \"{skin.nameToken}\"");
    foreach (CharacterModel.RendererInfo info in skin.rendererInfos) {
        Console.WriteLine($"  {info.renderer.name}: material {info.defaultMaterial.name}");
    }
    foreach (SkinDef.MeshReplacement replacement in skin.meshReplacements) {
        Console.WriteLine($"  {replacement.renderer.name}: mesh {replacement.mesh.name}");
    }
    // The default skin has no icon, so it prints none.
    if (skin.icon != null) Console.WriteLine("  icon " + string.Join(" ", skin.icon.pixels.Select(c => $"({c.r}, {c.g}, {c.b})")));
}
