/*
 * A tangram with four chip slots, found as the children "TangramMask1" to "TangramMask4" in that
 * order. A missing child leaves null in its slot.
 */
using UnityEngine;

namespace Memory
{
    public class TangramFour : Tangram
    {
        protected override Transform[] FindAllChipTransforms()
        {
            return new[]
            {
                transform.Find("TangramMask1"), transform.Find("TangramMask2"), transform.Find("TangramMask3"),
                transform.Find("TangramMask4")
            };
        }
    }
}
