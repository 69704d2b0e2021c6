/*
 * Wraps a single nullable int named n as a one-column result row.
 */
using System;

namespace ERP.Entities.Results
{
    public class seguridad_ObtenerUsuarios_Result
    {
        public Nullable<int> n { get; set; }
    }
}
