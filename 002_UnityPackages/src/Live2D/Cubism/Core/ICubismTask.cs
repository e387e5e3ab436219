namespace Live2D.Cubism.Core
{
    /// <summary>
    /// Task to be executed while importing a CubismModel.
    /// </summary>
    public interface ICubismTask
    {
        /// <summary>
        /// Execute this <see cref="ICubismTask"/> synchronously.
        /// </summary>
        void Execute();
    }
}
