/*
 * Pairs one document's identity, date and Anulado flag with those of a related document, plus a
 * Seleccionado flag; the related ID, date and Anulado values are nullable.
 */
using System;

namespace ERP.Entities.Results
{
    public class DocumentoResumido_Result
    {
        public int DocumentoID { get; set; }
        public int? DocrelaID { get; set; }
        public string Clasedoc { get; set; }
        public string Tipo { get; set; }
        public string Numero { get; set; }
        public string TipoRela { get; set; }
        public string NumeroRela { get; set; }
        public DateTime Fecha { get; set; }
        public DateTime? FechaRela { get; set; }
        public bool Anulado { get; set; }
        public bool? AnuladoRela { get; set; }
        public bool Seleccionado { get; set; }
    }
}
