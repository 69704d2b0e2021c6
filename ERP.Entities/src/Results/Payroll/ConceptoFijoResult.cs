/*
 * Result row carrying a conceptonominaID with its text fields, a valorfijo and a ValorCredito, and
 * integer cada and cuotas. It also holds an optional contratoID, periodonomiID and date range,
 * plus contract display fields.
 */
using System;

namespace ERP.Entities.Results.Payroll
{
    public class ConceptoFijoResult
    {
        public int id { get; set; }
        public bool general { get; set; }
        public bool liquidar { get; set; }
        public string tipo { get; set; }

        public string conceptonominaID { get; set; }
        public string conceptonomina { get; set; }
        public string claseconceptonomina { get; set; }
        public decimal valorfijo { get; set; }

        public int cada { get; set; }
        public string nominaID { get; set; }
        /// <summary>
        /// Nullable, so a row may have no contratoID; periodonomiID and both dates are optional in
        /// the same way.
        /// </summary>
        public int? contratoID { get; set; }
        public int? periodonomiID { get; set; }
        public DateTime? fechadesde { get; set; }
        public DateTime? fechahasta { get; set; }
        public int cuotas { get; set; }
        public string contrato { get; set; }
        public string nomina { get; set; }
        public string numcontrato { get; set; }
        public string terceroID { get; set; }
        public bool contratoactivo { get; set; }
        public Decimal ValorCredito { get; set; }
        public string Nota { get; set; }
    }
}
