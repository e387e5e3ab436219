/*
 * A tangram with a single chip slot, the child "TangramMask1".
 */
using UnityEngine;

namespace Memory
{
    public class TangramOne : Tangram
    {
        protected override Transform[] FindAllChipTransforms()
        {
            return new[] {transform.Find("TangramMask1")};
        }

    }
}
