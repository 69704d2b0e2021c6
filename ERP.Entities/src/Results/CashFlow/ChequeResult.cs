/*
 * Row for a cheque with its number, fecha, estado and nullable fechaestado. It holds titular,
 * beneficiario, banco and avalista ids with names, plus cuentabancaria, numaval and a decimal
 * valor.
 */
using System;

namespace ERP.Entities.Results.CashFlow
{
    public class ChequeResult
    {
        /// <summary>
        /// Keyed by Guid, and FlujoChequeResult and RecaudoPosFResult refer to cheques by the same
        /// Guid type.
        /// </summary>
        public Guid chequeID { get; set; }

        public string chequenum { get; set; }

        public DateTime fecha { get; set; }

        public string estado { get; set; }

        public DateTime? fechaestado { get; set; }

        public string titularID { get; set; }

        public string nomtitular { get; set; }

        public string beneficiarioID { get; set; }

        public string nombeneficiario { get; set; }

        public string bancoID { get; set; }

        public string nombanco { get; set; }

        public string cuentabancaria { get; set; }

        public string numaval { get; set; }

        public string avalistaID { get; set; }

        public string nomavalista { get; set; }

        public decimal valor { get; set; }
    }
}
