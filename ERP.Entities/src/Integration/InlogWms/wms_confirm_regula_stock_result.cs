/*
 * Flat result row with numreg and numfic ints, signoa, warehouse and item ids, a decimal cantidad,
 * a fecha and status texts. The empty constructor sets nothing, so the strings start as null.
 */
using System;

namespace ERP.Entities.Integration.InlogWms
{
    public class wms_confirm_regula_stock_result
    {
        public wms_confirm_regula_stock_result()
        {            
        }

        public int numreg { get; set; }

        public int numfic { get; set; }

        public string signoa { get; set; }

        public string bodegaID { get; set; }

        public string articuloID { get; set; }

        public decimal cantidad { get; set; }

        public DateTime fecha { get; set; }

        public string conceptoID { get; set; }

        public string clasedoc { get; set; }

        public string estado { get; set; }

        public string observac { get; set; }

    }
}
