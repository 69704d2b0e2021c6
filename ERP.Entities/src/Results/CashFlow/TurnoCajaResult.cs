/*
 * Row keyed by a Guid id, with fechainicio and a nullable fechacierre, pc and usuario, decimal
 * fondocaja, totalefectivo, descuadre and vrrecogida, a legalizado flag, grupousu and fpagoID.
 * descuadre is stored, not computed here.
 */
using ERP.Constants;
using System;

namespace ERP.Entities.Results.CashFlow
{
    public class TurnoCajaResult 
    {
        public Guid id { get; set; }

        public DateTime fechainicio { get; set; }

        public DateTime? fechacierre { get; set; }

        public string pc { get; set; }

        public string usuario { get; set; }

        public decimal fondocaja { get; set; }

        public decimal totalefectivo { get; set; }

        public decimal descuadre { get; set; }

        public bool legalizado { get; set; }

        public string grupousu { get; set; }

        public decimal vrrecogida { get; set; }

        public string fpagoID { get; set; }
    }
}
