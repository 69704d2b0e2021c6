/*
 * Combines a document's key and identity fields with three nullable values and plain boolean
 * flags; Seleccionado, ReContabilizar, ReInventariar and PeriodoCerrado default to false, and
 * nothing here links the flags to the values.
 */
using System;

namespace ERP.Entities.Results.Document
{
    public class DocumentFKAndFields
    {
        public int DocumentoID { get; set; }
        public string ClaseDoc { get; set; } 

        public string Tipo { get; set; }

        public string Numero { get; set; }

        public DateTime? Fecha { get; set; }

        public decimal? ValorContable { get; set; }

        public decimal? ValorInventario { get; set; }

        public decimal? ValorItart { get; set; }

        public bool Inventariado { get; set; }

        public bool Anulado { get; set; }

        public bool Imputado { get; set; }
        /// <summary>
        /// EstadoProceso is a plain int, and nothing here constrains its range.
        /// </summary>
        public int EstadoProceso { get; set; }
        public bool ReContabilizar { get; set; }
        public bool ReInventariar { get; set; }
        public bool Seleccionado { get; set; }
        public bool PeriodoCerrado { get; set; }
    }
}
