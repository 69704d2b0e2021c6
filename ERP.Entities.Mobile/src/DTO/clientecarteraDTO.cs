/*
 * One row per client id and categoedad string, with nomcliente and the decimal saldo.
 */
namespace ERP.Entities.Mobile.DTO
{
    public class clientecarteraDTO
    {
        public string id { get; set; }
        public string nomcliente { get; set; }
        public decimal saldo { get; set; }
        public string categoedad { get; set; }
    }
}
