// Stand-in for BepInEx, the plugin loader inside the game: the plugin's base class and attributes.
using System;
using UnityEngine;

namespace BepInEx {
    public abstract class BaseUnityPlugin : MonoBehaviour { }

    public class BepInPlugin : Attribute {
        public BepInPlugin(string guid, string name, string version) { }
    }

    public class BepInDependency : Attribute {
        public enum DependencyFlags { HardDependency }

        public BepInDependency(string guid, DependencyFlags flags) { }
    }
}
