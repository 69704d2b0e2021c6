namespace ERP.Core.Models
{
    /// <summary>
    /// Defines the <see cref="RequirementListTypeEnum" />.
    /// </summary>
    public enum RequirementListTypeEnum
    {
        /// <summary>
        /// Implicit values 0, 1, 2, so member order fixes the numbers.
        /// </summary>
        Purchase,
        Carton,
        Produciton
    }
}
