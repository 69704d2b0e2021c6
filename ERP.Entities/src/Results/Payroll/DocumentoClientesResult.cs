/*
 * Selectable row for a tercero with city, date, retention, title and mail fields. Only Sel
 * notifies listeners when it changes.
 */
using Fennetix.Common.Core;
using System;

namespace ERP.Entities.Results.Payroll
{
    public class DocumentoClientesResult : BindableBase
    {
        private bool _sel;
        /// <summary>
        /// Calls OnPropertyChanged on every set, even when the value is unchanged. All other
        /// properties change silently, so change notification in this class covers only Sel.
        /// </summary>
        public bool Sel { get { return _sel; } set { _sel = value; OnPropertyChanged("Sel"); } }
        public string terceroID { get; set; }
        public string nomcliente { get; set; }
        public string ciudadpago { get; set; }
        public string CiudadEntrega { get; set; }
        public DateTime? fecha1 { get; set; }
        public DateTime? fecha2 { get; set; }
        public DateTime? fechaexpedicion { get; set; }
        public int tiporetencion { get; set; }

        public int? claseretencion { get; set; }
        public string titulo { get; set; }
        public string nitdian { get; set; }
        public int mediacarta { get; set; }		
		public string correodestinatario { get; set; }
        public string asunto { get; set; }
        public string mensaje { get; set; }
    }
}
