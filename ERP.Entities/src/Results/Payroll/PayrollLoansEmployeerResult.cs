/*
 * Per-employee row that combines a conceptonominaID, credit and fixed amounts and an optional
 * valor with the worker's name, identification and line items.
 */
using Fennetix.Common.Core;
using ERP.Entities.DTO.Payroll;
using System.Collections.Generic;

namespace ERP.Entities.Results.Payroll
{
    public class PayrollLoansEmployeerResult : BindableUI
    {
        /// <summary>
        /// Starts ItnomiResults as an empty list, so items can be added without a null check.
        /// </summary>
        public PayrollLoansEmployeerResult()
        {
            ItnomiResults = new List<ItnomiResult>();
        }

        public int? contratoID { get; set; }
        public int id { get; set; }
        public string conceptonominaID { get; set; }
        public decimal valorcredito { get; set; }
        public decimal valorfijo { get; set; }
        public decimal? valor { get; set; }

        public int? conceptofijoID { get; set; }
        public string NombreTrabajador { get; set; }
        public string Identificacion { get; set; }
        public List<ItnomiResult> ItnomiResults { get; set; }
    }
}
