/*
 * Computes one box that encloses the mesh renderer bounds of every Cubism renderer in an array by
 * taking the minimum and maximum over x and y.
 */
using UnityEngine;

namespace Live2D.Cubism.Rendering
{
    /// <summary>
    /// Array extension methods class.
    /// </summary>
    public static class ArrayExtensionMethods
    {
        /// <summary>
        /// Gets the bounds of the meshrenderer 's of the supplied cubism renderers.
        /// </summary>
        /// <param name="self">Cubism renderer array.</param>
        /// <returns>The bounds of the cubism renderer array.</returns>
        public static Bounds GetMeshRendererBounds(this CubismRenderer[] self)
        {
            // The result starts from the first renderer, so an empty array throws
            // IndexOutOfRangeException, and a single renderer returns its own bounds.
            var min = self[0].MeshRenderer.bounds.min; var max = self[0].MeshRenderer.bounds.max;

            for (int i = 1; i < self.Length; i++)
            {
                // Only x and y are widened; z keeps the first renderer's range.
                var currentBounds = self[i].MeshRenderer.bounds;

                // Calculate horizontal extent.
                if (currentBounds.min.x < min.x)
                {
                    // For example, boxes spanning x from 0 to 2 and from -1 to 1 give x from -1 to
                    // 2.
                    min.x = currentBounds.min.x;
                }
                if (currentBounds.max.x > max.x)
                {
                    max.x = currentBounds.max.x;
                }

                // Calculate vertical extent.
                if (currentBounds.min.y < min.y)
                {
                    min.y = currentBounds.min.y;
                }
                if (currentBounds.max.y > max.y)
                {
                    max.y = currentBounds.max.y;
                }
            }

            // Construct bounds.
            return new Bounds() { min = min, max = max };
        }
    }
}
