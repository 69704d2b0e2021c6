/*
 * Flat, settable item line with ids, quantities, many price, tax and discount decimals, state
 * fields, and a datosextra string beside an untyped idatosExtra object. No member computes
 * another, so totals such as vrtotal and vrcostototal hold whatever value the import sets.
 */
using System.Reflection.Emit;

namespace ERP.Entities.Integration.Pellarel.Import
{
    /// <summary>
    /// Shape of one imported order item line from the Pellarel source. String members start as null
    /// and numeric members as zero until assigned.
    /// </summary>
    public class ItartPedidoPellarel
    {
        public ItartPedidoPellarel()
        {  
        }

        public int id { get; set; }

        public int documentID { get; set; }

        public int orden { get; set; }

        public string articuloID { get; set; }

        public string detalle { get; set; }

        public string presentacion { get; set; }

        public decimal cantidad { get; set; }

        public decimal peso { get; set; }

        public decimal vrcosto { get; set; }

        public decimal vrprecio { get; set; }

        public decimal vrunit { get; set; }

        public decimal vrtotal { get; set; }

        public decimal vrcostototal { get; set; }

        public decimal vriva { get; set; }

        public decimal piva { get; set; }

        public decimal vrico { get; set; }

        public decimal vricouni { get; set; }

        public decimal vrreteiva { get; set; }

        public decimal vrdto { get; set; }

        public decimal pdto { get; set; }

        public decimal pdto1 { get; set; }

        public decimal pdto2 { get; set; }

        public decimal pdto3 { get; set; }

        public decimal pdtoe { get; set; }

        public string terceroID1 { get; set; }

        public string tarivaID { get; set; }

        public string bodegaID { get; set; }

        public string listprecioID { get; set; }

        public string promosaplicadas { get; set; }

        public decimal vrunitextranjero { get; set; }

        public decimal vrtotalextranjero { get; set; }

        public string areadatosID { get; set; }

        /// <summary>
        /// empresaID is an int while areadatosID is a string, and nothing here ties the two
        /// together.
        /// </summary>
        public int empresaID { get; set; }

        /// <summary>
        /// estado and estadoproceso are short and estadohistorico is a string; all three are set
        /// separately, with no check between them.
        /// </summary>
        public short estado { get; set; }

        public string estadohistorico { get; set; }

        public short estadoproceso { get; set; }

        public string datosextra { get; set; }

        /// <summary>
        /// idatosExtra is typed object, so any value fits and a reader must cast it; it is not
        /// derived from datosextra.
        /// </summary>
        public object idatosExtra { get; set; }

    }
}
