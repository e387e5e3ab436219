/*
 * Creates a tangram by loading the prefab for the requested type under a parent through
 * ResourcesMgr. It then returns the prefab's concrete Tangram component.
 */
using UnityEngine;

namespace Memory
{
    /// <summary>
    /// Tangram Factory
    /// </summary>
    public class TangramFactory
    {
        private const string TANGRAM_ONE_PREFAB_PATH = "Prefabs/Memory/Tangram_1";
        private const string TANGRAM_FOUR_PREFAB_PATH = "Prefabs/Memory/Tangram_4";

        public enum Type
        {
            /// <summary>
            /// Each enum value equals the number of chip masks its matching subclass looks up.
            /// </summary>
            One = 1,
            Four = 4
        }

        public static Tangram CreateTangram(TangramFactory.Type type, Transform parent)
        {
            switch (type)
            {
                case TangramFactory.Type.One:
                    // GetComponent gives null if the loaded prefab lacks a TangramOne.
                    return ResourcesMgr.GetInstance()
                        .LoadAsset(TANGRAM_ONE_PREFAB_PATH, true, parent).GetComponent<TangramOne>();
                case TangramFactory.Type.Four:
                    return ResourcesMgr.GetInstance()
                        .LoadAsset(TANGRAM_FOUR_PREFAB_PATH, true, parent).GetComponent<TangramFour>();
            }

            // Any other enum value gives null.
            return null;
        }
    }
}
