namespace Live2D.Cubism.Framework
{
    /// <summary>
    /// Updatable component of a <see cref="CubismModel"/>.
    /// </summary>
    public interface ICubismUpdatable
    {
        /// <summary>
        /// LateUpdate gets cached by <see cref="CubismUpdateController"/> in a strongly typed fashion.
        /// </summary>
        void OnLateUpdate();
    }
}
