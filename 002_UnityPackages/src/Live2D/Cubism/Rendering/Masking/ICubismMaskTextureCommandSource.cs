using UnityEngine;

namespace Live2D.Cubism.Rendering.Masking
{
    /// <summary>
    /// Provides information on masking with textures.
    /// </summary>
    public interface ICubismMaskTextureCommandSource : ICubismMaskCommandSource
    {
        /// <summary>
        /// Get number of mask tiles needed.
        /// </summary>
        int GetNecessaryTileCount();

        /// <summary>
        /// Set tiles where to store and use the mask.
        /// </summary>
        /// <param name="value">Tiles to store and use mask at.</param>
        void SetTiles(CubismMaskTile[] value);
    }
}
