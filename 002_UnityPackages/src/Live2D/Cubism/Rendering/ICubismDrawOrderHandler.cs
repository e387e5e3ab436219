using Live2D.Cubism.Core;

namespace Live2D.Cubism.Rendering
{
    /// <summary>
    /// Responds to draw order change.
    /// </summary>
    public interface ICubismDrawOrderHandler
    {
        /// <summary>
        /// Called by the controller if draw order changed.
        /// </summary>
        /// <param name="controller">Caller.</param>
        /// <param name="drawable">Drawable responded.</param>
        /// <param name="newDrawOrder">New draw order.</param>
        void OnDrawOrderDidChange(CubismRenderController controller, CubismDrawable drawable, int newDrawOrder);
    }
}
