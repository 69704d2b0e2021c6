/*
 * Row for a copropiedad with an int id, text details, and nullable decimal area and coeficiente,
 * where null means no value was recorded.
 */
using Fennetix.Common.Core;
using ERP.Constants;

namespace ERP.Entities.Results.BillingBatch
{
    public class CopropiedadResult : BindableBase
    {
        public int id { get; set; }


        public string nombre { get; set; }

        public string nro { get; set; }

        public string observac { get; set; }
       
        public string direccion { get; set; }
       
        public string telefono { get; set; }
       
        public decimal? area { get; set; }
       
        public decimal? coeficiente { get; set; }

    }
}
