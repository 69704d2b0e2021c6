/*
 * Row for a contratocop record with tercero and copropiedad ids, a start date and a nullable end
 * date, an int diafacturacion, two nullable decimals and four copropiedad display strings.
 */
using Fennetix.Common.Core;
using ERP.Constants;
using System;

namespace ERP.Entities.Results.BillingBatch
{
    public class ContratoCopResult : BindableBase
    {
        public int id { get; set; }

        public string terceroID { get; set; }

        public int copropiedadID { get; set; }

        public DateTime fechainicial { get; set; }

        /// <summary>
        /// Null means no end date is recorded.
        /// </summary>
        public DateTime? fechafinal  { get; set; }

        public int diafacturacion { get; set; }
        
        public int empresaID { get; set; }

        public decimal? areacopropiedad { get; set; }

        public decimal? coeficiente { get; set; }

        public string nomtercero { get; set; }
        public string nomcopropiedad { get; set; }
        public string dircopropiedad { get; set; }
        public string telcopropiedad { get; set; }

    }
}
