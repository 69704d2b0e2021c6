/*
 * Holds one document balance row for a UI-bound list, inheriting OnPropertyChanged from
 * BindableBase. Only saldo reports a change, and only when the new value differs; every other
 * property, including afectado, is a plain auto-property that reports nothing.
 */
using Fennetix.Common.Core;
using System;

namespace ERP.Entities.Mobile
{
    public class SaldosCXCPTer_Result : BindableBase
    {
        public int id { get; set; }
        public int areadatosID { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }
        public int? docrelaID { get; set; }
        public string cuota { get; set; }
        public decimal? saldoant { get; set; }
        public DateTime fechadoc { get; set; }
        public DateTime? fechaven { get; set; }
        public int? plazo { get; set; }
        public int? mora { get; set; }
        public string cuentaID { get; set; }
        public string terceroID { get; set; }
        public string nomtercero { get; set; }
        public decimal vrtotal { get; set; }
        public decimal vrsubtotal { get; set; }
        public decimal vriva { get; set; }
        public string numexterno { get; set; }
        public string vendedorID { get; set; }

        private decimal _saldo;
        public decimal saldo
        {
            get { return _saldo; }
            set
            {
                if (_saldo != value)
                {
                    _saldo = value;
                    OnPropertyChanged("saldo");
                }
            }
        }
        public bool afectado { get; set; }
        /// <summary>
        /// Built on each read as tipo, a space and numero, e.g. RC and 45 give RC 45; null parts
        /// concatenate as empty.
        /// </summary>
        public string tiponumero
        {
            get { return tipo + " " + numero; }
        }

        public string sucursalID { get; set; }
        /// <summary>
        /// Held beside sucursalID; no code here sets one from the other or keeps them matching.
        /// </summary>
        public tercero sucursal { get; set; }

        /// <summary>
        /// Id de la clase documento a la cual pertenece el doc
        /// </summary>
        public string tipodoc { get; set; }
    }
}
