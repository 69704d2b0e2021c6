/*
 * Declares a payment-form record: a string codigo, an account key, several en* bool flags and two
 * integer type fields.
 */
namespace ERP.Constants.Entities
{
    public interface ifpago
    {
        public string codigo { get; set; }
        public string cuentaID { get; set; }
        public string detalle { get; set; }
        public bool encompegr { get; set; }
        public bool enfapos { get; set; }
        public bool enfaventa { get; set; }
        public bool enpedido { get; set; }
        public bool enrbopag { get; set; }
        public bool escuentaporcobrar { get; set; }
        public int tipo { get; set; }
        /// <summary>
        /// Unlike tipo, tipopago is nullable and can be absent.
        /// </summary>
        public int? tipopago { get; set; }
    }
}
