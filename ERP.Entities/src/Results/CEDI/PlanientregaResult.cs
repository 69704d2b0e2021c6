/*
 * Header row of a planientrega with vehiculoID, transporta and auxalmacen ids and names, facturas
 * totals, estado codes, audit fields and three service flags. One ciudadorigenID is paired with a
 * list of several destination city ids.
 */
using ERP.Constants;
using System;
using System.Collections.Generic;
using Fennetix.Common.Core;

namespace ERP.Entities.Results.CEDI
{
    public class PlanientregaResult : BindableBase
    {
        public int id { get; set; }

        public string tipo { get; set; }

        public string nomtipo { get; set; }

        public DateTime fecha { get; set; }

        public DateTime? fechalegaliza { get; set; }

        public int vehiculoID { get; set; }

        public string transportaID { get; set; }

        public string nomtransporta { get; set; }

        public string auxalmacenID { get; set; }

        public string nomauxalmacen { get; set; }

        /// <summary>
        /// numfacturas, ncajastotal, vrtotalfacturas and pesofacturas are stored values, and
        /// nothing here sums them from detail rows.
        /// </summary>
        public int numfacturas { get; set; }

        public int ncajastotal { get; set; }

        public decimal vrtotalfacturas { get; set; }

        public decimal pesofacturas { get; set; }

       
        public string estado { get; set; }

        public string nomestado { get; set; }

        public string numexterno { get; set; }

        public string creadopor { get; set; }

        public DateTime? fechacreacion { get; set; }

        public string modifipor { get; set; }

        public DateTime? fechamodifi { get; set; }

        public bool usaserviciopaqueteo { get; set; }
        public bool usaserviciomensajeria { get; set; }
        public bool usaserviciovalores { get; set; }

        public string ciudadorigenID { get; set; }

        public List<string> CiudadDestinoIds { get; set; }

        public PlanientregaResult()
        {
            // Initialized empty so callers can Add ids at once; the setter is public and can still
            // replace it with null.
            this.CiudadDestinoIds = new List<string>();
        }

    }
}
