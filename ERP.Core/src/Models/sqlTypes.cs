using System;

namespace ERP.Core.Models
{
    /// <summary>
    /// Defines the <see cref="sqlTypes" />.
    /// </summary>
    public enum sqlTypes
    {
        /// <summary>
        /// Members number 0 to 5; reordering changes any stored integer.
        /// </summary>
        Int,
        NVarChar,
        Decimal,
        DateTime,
        VarChar,
        Bit
    }
}
