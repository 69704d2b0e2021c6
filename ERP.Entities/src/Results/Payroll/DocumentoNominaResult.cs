/*
 * Selectable row describing one payroll document for a worker and contract, with an expedition
 * date, an optional date range and mail fields. Only Sel raises change notifications.
 */
using Fennetix.Common.Core;
using System;
using static System.Net.Mime.MediaTypeNames;

namespace ERP.Entities.Results.Payroll
{
    public class DocumentoNominaResult : BindableBase
    {
        private bool _sel;
        /// <summary>
        /// The setter always calls OnPropertyChanged("Sel"), even when the value has not changed.
        /// </summary>
        public bool Sel { get { return _sel; } set { _sel = value; OnPropertyChanged("Sel"); } }
        /// <summary>
        /// Nullable, so a row can exist without an id; contratoID follows the same rule.
        /// </summary>
        public int? id { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }
        public string nomtrabajador { get; set; }
        public int? contratoID { get; set; }
        public string terceroID { get; set; }
        public string ciudadID { get; set; }
        public DateTime fechaexpedicion { get; set; }

        public DateTime? fecha1 { get; set; }
        public DateTime? fecha2 { get; set; }

        public string numcontrato { get; set; }
        public string nomperiodonomina { get; set; }
        public string correodestinatario { get; set; }
        public string asunto { get; set; }
        public string mensaje { get; set; }

    }
}
