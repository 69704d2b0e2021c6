/*
 * Holds one document row that sets its accounting, inventory and item values side by side, with
 * flags for voided, posted, inventoried and closed-period state and for re-posting or
 * re-inventorying. EstadoOperacion notifies bindings when set; the other members are plain.
 */
using Fennetix.Common.Core;
using System;

namespace ERP.Entities.Results
{
   public class DocumentoContabInventarioDifResult :  BindableBase
    {

        public Int32 DocumentoID { get; set; }

        public string Clasedoc { get; set; }

        public string Tipo { get; set; }

        public string Numero { get; set; }

        /// <summary>
        /// Built on each read as Tipo, a space and Numero: Tipo "FV" and Numero "12" give "FV 12".
        /// A null part becomes empty, and setting Tipo or Numero raises no notification for this
        /// property.
        /// </summary>
        public string TipoNumero { get { return this.Tipo + ' ' + this.Numero;}}

        public DateTime Fecha{ get; set; }

        public decimal? ValorContable { get; set; }

        public decimal? ValorInventario { get; set; }

        public decimal? ValorItart { get; set; }

        public bool Anulado { get; set; }

        public bool Imputado { get; set; }

        public bool Inventariado { get; set; }

        public int EstadoProceso { get; set; }

        public bool ReContabilizar { get; set; }

        public bool ReInventariar { get; set; }

        private string _EstadoOperacion;

        public string EstadoOperacion { get { return this._EstadoOperacion; }  set { this._EstadoOperacion = value; OnPropertyChanged("EstadoOperacion"); } }

        public bool Seleccionado { get; set; }

        public bool PeriodoCerrado { get; set; }


    }
}
