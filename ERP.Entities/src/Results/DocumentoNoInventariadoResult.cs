/*
 * Holds one document row with its identity, dates, total and the Anulado and Imputado flags. It
 * derives BindableBase, but only EstadoOperacion calls OnPropertyChanged; every other property is
 * a plain auto-property, so setting Tipo or Numero sends no notice for TipoNumero.
 */
using Fennetix.Common.Core;
using System;

namespace ERP.Entities.Results
{
    public class DocumentoNoInventariadoResult : BindableBase
    {
        private string _EstadoOperacion;

        public int DocumentoID { get; set; }
        public string Clasedoc { get; set; }
        public string Tipo { get; set; }
        public string Numero { get; set; }
        /// <summary>
        /// Tipo-Numero
        /// </summary>
        public string TipoNumero
        {
            get
            {
                // Joins the two parts with one space, so Tipo "A" and Numero "12" give "A 12"; a
                // null part concatenates as empty and leaves a stray space.
                return Tipo + " " + Numero;
            }
        }
        public DateTime Fecha { get; set; }
        public DateTime? Logfecreo { get; set; }
        public decimal Vrtotal { get; set; }
        public bool Anulado { get; set; }
        
        public bool Imputado { get; set; }

        /// <summary>
        /// Estado de operación de dispositivo móvil
        /// </summary>
        public string EstadoOperacion
        {
            get
            {
                return this._EstadoOperacion;
            }
            set
            {
                // There is no equality check here, so assigning the same value again still calls
                // OnPropertyChanged.
                this._EstadoOperacion = value;
                this.OnPropertyChanged("EstadoOperacion");
            }
        }
    }
}
