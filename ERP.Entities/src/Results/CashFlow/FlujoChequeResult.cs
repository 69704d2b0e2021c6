/*
 * One estado entry for a cheque, linked by Guid chequeID, with fechaestado, observac, a nullable
 * causaldevID with its name, logusuario, a tercero and numexterno.
 */
using System;

namespace ERP.Entities.Results.CashFlow
{
    public class FlujoChequeResult
    {
        public int id { get; set; }

        public Guid chequeID { get; set; }
        
        public string estado { get; set; }

        public DateTime fechaestado { get; set; }
        
        public string observac { get; set; }

        public int? causaldevID { get; set; }
        
        public string nomcausaldev { get; set; }

        public string logusuario { get; set; }

        public string terceroID { get; set; }

        public string nomtercero { get; set; }

        public string numexterno { get; set; }
    }
}
