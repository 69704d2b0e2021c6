/*
 * Payroll document summary with tipo, numero, flags, dates and ids, nested periodonomi and tipodoc
 * objects, and a computed tiponumero.
 */
using System;

namespace ERP.Entities.Results.Payroll
{
    public class DocumentNominaInfoResult
    {
        public int documentID { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }
        /// <summary>
        /// Computed on every read as tipo + "-" + numero, so for example NO and 15 give NO-15. A
        /// null part becomes empty, so a null tipo gives -15.
        /// </summary>
        public string tiponumero 
        {
            get
            {
                return tipo + "-" + numero;
            }
        }
        public string clasedoc { get; set; }
        public string observac { get; set; }
        public periodonomi periodonomi { get; set; }
        public decimal vrtotal { get; set; }
		public bool anulado { get; set; }
        public bool imputado { get; set; }
        public string subtipodoc { get; set; }
        public DateTime fecha { get; set; }
        public int empresaID { get; set; }
        public int areadatosID { get; set; }
        public tipodoc Tipodoc { get; set; }
    }
}
