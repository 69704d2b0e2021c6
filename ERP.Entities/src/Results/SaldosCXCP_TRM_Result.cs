/*
 * Holds one account balance row with its exchange-rate data: rate, adjustment amount and foreign
 * balance, alongside the third party, account, related document and installment, document and due
 * dates, days overdue, branch, seller and document subtotal and total. Numeric and date members
 * are nullable, and nothing here computes vrajuste or saldo from the other values.
 */
using System;

namespace ERP.Entities.Results
{
    public class SaldosCXCP_TRM_Result
    {
        public string nomcuenta { get; set; }

        public string tipocuentaEnum { get; set; }

        public string nomtipocta { get; set; }

        /// <summary>
        /// tasacambioID is a string key, while tasacambiof holds the decimal rate itself.
        /// </summary>
        public string tasacambioID { get; set; }

        public Nullable<decimal> tasacambiof { get; set; }

        public Nullable<decimal> vrajuste { get; set; }

        public Nullable<decimal> saldoextranjero { get; set; }

        public string terceroID { get; set; }

        public string nomter { get; set; }

        public string cuentaID { get; set; }

        public string tdr { get; set; }

        public string numdocr { get; set; }

        public string cuotadocr { get; set; }

        public string numexterno { get; set; }

        public Nullable<System.DateTime> fechadoc { get; set; }

        public Nullable<System.DateTime> fechaven { get; set; }

        public Nullable<int> areadatosID { get; set; }

        public Nullable<int> docrelaID { get; set; }

        public Nullable<decimal> saldo { get; set; }

        public Nullable<int> empresaID { get; set; }

        public Nullable<System.DateTime> fecha { get; set; }

        /// <summary>
        /// mora is a nullable int; no rule here ties it to fechaven or fecha.
        /// </summary>
        public Nullable<int> mora { get; set; }

        public string nomsucursal { get; set; }

        public string observac { get; set; }

        public Nullable<decimal> pdtocond { get; set; }

        public Nullable<int> plazo { get; set; }

        public string sucursalID { get; set; }

        public string vendedorID { get; set; }

        public Nullable<decimal> vrsubtotal { get; set; }

        public Nullable<decimal> vrtotal { get; set; }
    }
}
