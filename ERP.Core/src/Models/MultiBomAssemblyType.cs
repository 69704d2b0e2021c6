namespace ERP.Core.Models
{
    /// <summary>
    /// How the order made from a multi-BOM is assembled. Each member's label is the resource
    /// "MultiBomAssemblyTypeEnum." followed by its name.
    /// </summary>
    public enum MultiBomAssemblyType
    {
        /// <summary>
        /// Defines the Internal.
        /// </summary>
        Internal,
        /// <summary>
        /// Defines the External.
        /// </summary>
        External,
        /// <summary>
        /// Defines the MultiComponent.
        /// </summary>
        MultiComponent,
    }
}
