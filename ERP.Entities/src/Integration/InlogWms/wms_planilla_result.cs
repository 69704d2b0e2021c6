/*
 * Result with a decimal codcot, feccar date, matcot, volume, pesmax and estcot, holding its detail
 * rows in wmsplanilladetalles, which starts as an empty list.
 */
using System;
using System.Collections.Generic;

namespace ERP.Entities.Integration.InlogWms
{
    public class wms_planilla_result
    {
        public wms_planilla_result()
        {            
        }

        public decimal codcot { get; set; }

        public DateTime feccar { get; set; }

        public string matcot { get; set; }

        public decimal volume { get; set; }

        public decimal pesmax { get; set; }

        public string estcot { get; set; }

        public List<wms_planilladetalle_result> wmsplanilladetalles { get; set; } = new List<wms_planilladetalle_result>();
    }
}
