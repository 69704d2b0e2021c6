/*
 * Plain holder for one nicf entry: id, codigox and nombre.
 */
namespace ERP.Entities.Results.IFRS
{
    public class NicfResult
    {
        public int id { get; set; }
        public string codigox { get; set; }
        public string nombre { get; set; }
    }
}
