/*
 * Flat row combining a tercero's document data with mail fields: a sel flag, ids and names, tipo
 * and numero, dates, balances, mora, amounts, account strings, and correodestinatario, asunto and
 * mensaje. Every date and decimal amount is nullable, so null marks a missing value rather than
 * zero.
 */
using System;

namespace ERP.Entities.Results.Payments
{
    public class PaymentsResult
    {
        public bool sel { get; set; }
        public string terceroID { get; set; }
        public string nomcliente { get; set; }
        public DateTime? fecha { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }
        /// <summary>
        /// docrelaID is a nullable int here, while VisionReciboCajaResult declares a docrelaID as a
        /// string.
        /// </summary>
        public int? docrelaID { get; set; }
        public decimal? vrSaldo { get; set; }
        public decimal? vrSaldoex { get; set; }
        public decimal? vrSaldomoneda { get; set; }
        public int? mora { get; set; }
        public DateTime? fechavence { get; set; }
        public DateTime? fecha2 { get; set; }

        /// <summary>
        /// SOLO PARA ENVIO DE CORREO ELECTRONICO DE ESTADO DE CUENTA, CONCATENA TODOS LOS DOCUMENTOS
        /// </summary>
        public string documentos { get; set; }
        public string CuentaEmpresa { get; set; }
        public string cuentas { get; set; }
        /// <summary>
        /// areadatosID is a string here, while empresaID just below is an int, so the two take
        /// different conversions.
        /// </summary>
        public string areadatosID { get; set; }
        public int empresaID { get; set; }


        public string correodestinatario { get; set; }
        public string asunto { get; set; }
        public string mensaje { get; set; }
        public string sucursalID { get; set; }
        public string nomsucursal { get; set; }
        public decimal? tasacambiof { get; set; }
        public decimal? vrdtocond { get; set; }
        public decimal? vrdtocondorig { get; set; }
        public decimal? vrretef { get; set; }
        public decimal? vrretei { get; set; }
        public decimal? vrreteic { get; set; }
        public decimal? vrsubtotal { get; set; }
        public decimal? vrtotal { get; set; }
        public decimal? vriva { get; set; }
        /// <summary>
        /// ctaDB and ctaCR are plain strings, separate from CuentaEmpresa and cuentas above; none
        /// of them is derived from another here.
        /// </summary>
        public string ctaDB { get; set; }
        public string ctaCR { get; set; }
    }
}
