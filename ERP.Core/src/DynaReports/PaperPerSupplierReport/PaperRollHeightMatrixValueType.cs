using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace ERP.Core.DynaReports.PaperPerSupplierReport
{
    /// <summary>
    /// Defines the <see cref="PaperRollHeightMatrixValueType" />.
    /// </summary>
    public enum PaperRollHeightMatrixValueType
    { 
        /// <summary>
        /// Defines the Tonne.
        /// </summary>
        [Description("Tonnellate")]
        Tonne,
        
        /// <summary>
        /// Defines the NombreBobines.
        /// </summary>
        [Description("Nr. Bobine")]
        NombreBobines 
    }
}
