/*
 * Pairs two DateTime values, codigo and nombre, in a plain holder.
 */
using System;

namespace ERP.Entities.Results.General
{
    public class FechaResult
    {
        public DateTime codigo { get; set; }
        public DateTime nombre { get; set; }
    }
}
