namespace Live2D.Cubism.Rendering
{
    /// <summary>
    /// Responds to opacity change.
    /// </summary>
    public interface ICubismOpacityHandler
    {
        /// <summary>
        /// Called by the controller if opacity changed.
        /// </summary>
        /// <param name="controller">Caller.</param>
        /// <param name="newOpacity">New opacity.</param>
        void OnOpacityDidChange(CubismRenderController controller, float newOpacity);
    }
}
