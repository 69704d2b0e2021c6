/*
 * Represents one client document row for circularization, with its balance, days overdue, period
 * and due dates, seller, and the recipient address, subject and message used to send it. Only Sel
 * notifies bindings of changes; the other members are plain auto-properties.
 */
using Fennetix.Common.Core;
using System;

namespace ERP.Entities.Results
{
   public class DocumentoCircularizacionClienteResult : BindableBase
    {

        /// <summary>
        /// Backing field for Sel; it starts false, so no row is selected until Sel is set.
        /// </summary>
        private bool _sel;
        /// <summary>
        /// Each set raises OnPropertyChanged("Sel"), even when the value is unchanged, because the
        /// setter does not compare old and new values.
        /// </summary>
        public bool Sel { get { return _sel; } set { _sel = value; OnPropertyChanged("Sel"); } }
        public string terceroID { get; set; }
        public string nomcliente { get; set; }
        public DateTime? fecha { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }
        public int? docrelaID { get; set; }
        public decimal? vrSaldo { get; set; }
        public int? mora { get; set; }
        public DateTime? FechaIniPeriodo { get; set; }
        public DateTime? FechaFinPeriodo { get; set; }
        public DateTime? FechaVenceDocumento { get; set; }
        public string documentos { get; set; }
        public string cuentas { get; set; }
        public string areadatosID { get; set; }
        public string empresaID { get; set; }
        public string correodestinatario { get; set; }
        public string asunto { get; set; }
        public string mensaje { get; set; }
        public string NombreVendedor { get; set; }
        public string VendedorID { get; set; }
        public string cuotadocr { get; set; }
        
    }
}
