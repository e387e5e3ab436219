namespace Live2D.Cubism.Framework
{
    /// <summary>Describes how parameter values are blended with models.</summary>
    public enum CubismParameterBlendMode
    {
        /// <summary>Override effects from all sources.</summary>
        Override,
        /// <summary>Add to effects from all sources.</summary>
        Additive,
        /// <summary>Multiply with effects from all sources.</summary>
        Multiply,
    }
}
