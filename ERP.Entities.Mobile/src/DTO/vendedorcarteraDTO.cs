/*
 * One row per vendedor id and categoedad string, with nomvende and a decimal saldo.
 */
namespace ERP.Entities.Mobile.DTO
{
    public class vendedorcarteraDTO
    {
        public string id { get; set; }
        public string nomvende { get; set; }
        public decimal saldo { get; set; }
        public string categoedad { get; set; }
    }
}
