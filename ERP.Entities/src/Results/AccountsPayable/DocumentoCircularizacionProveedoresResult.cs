/*
 * Carries one open document of a tercero (tipo, numero, vrSaldo, mora) with the fecha1 to fecha2
 * range, documentos and cuentas texts, and correodestinatario, asunto and mensaje texts. Sel marks
 * the rows a user picks.
 */
using Fennetix.Common.Core;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Entities.Results.AccountsPayable
{
    public class DocumentoCircularizacionProveedoresResult : BindableBase
    {
        private bool _sel;
        /// <summary>
        /// Sel raises PropertyChanged on every assignment, even when the value is unchanged, unlike
        /// the plain auto-properties that follow.
        /// </summary>
        public bool Sel { get => _sel; set { _sel = value; OnPropertyChanged(nameof(this.Sel)); } }
        public string terceroID { get; set; }
        public string nomcliente { get; set; }
        public DateTime? fecha { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }
        public int? docrelaID { get; set; }
        public decimal? vrSaldo { get; set; }
        public int? mora { get; set; }
        public DateTime fecha1 { get; set; }
        public DateTime fecha2 { get; set; }
        public string documentos { get; set; }
        public string cuentas { get; set; }
        /// <summary>
        /// areadatosID and empresaID are strings here, unlike the int forms in the accounting
        /// results.
        /// </summary>
        public string areadatosID { get; set; }
        public string empresaID { get; set; }

        public string correodestinatario { get; set; }
        public string asunto { get; set; }
        public string mensaje { get; set; }

    }
}
