using UnityEngine.Rendering;

namespace Live2D.Cubism.Rendering.Masking
{
    /// <summary>
    /// Provides mask commands.
    /// </summary>
    public interface ICubismMaskCommandSource
    {
        /// <summary>
        /// Add commands needed for masking to a command buffer.
        /// </summary>
        /// <param name="buffer">Command buffer to add commands into.</param>
        void AddToCommandBuffer(CommandBuffer buffer);
    }
}
