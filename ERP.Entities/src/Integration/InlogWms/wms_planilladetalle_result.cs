/*
 * Detail row sharing the decimal codcot type with wms_planilla_result, plus codped, orden and
 * other numbers. docrelaID is int?, so it can be null, while the other ints default to 0.
 */
namespace ERP.Entities.Integration.InlogWms
{
    public class wms_planilladetalle_result
    {
        public wms_planilladetalle_result()
        {            
        }

        public decimal codcot { get; set; }

        public int codped { get; set; }

        public int orden { get; set; }

        public decimal pesped { get; set; }

        public int cajaco { get; set; }

        public decimal cajare { get; set; }

        public int bolsas { get; set; }

        public string canast { get; set; }

        public string estado { get; set; }

        public int? docrelaID { get; set; }

    }
}
