/*
 * Holds one account row with its parent account, name, nullable areadatosID, taxonifID and nicfID,
 * the nicfKS and xbrlcKS codes, nomnicf and a non-nullable decimal saldo.
 */
namespace ERP.Entities.Results.IFRS
{
    public class CuentaMapIFRSResult
    {
        public string cuentaID { get; set; }
        public string cuentapadreID { get; set; }
        public string nomcuenta { get; set; }
        public int? areadatosID { get; set; }
        public int? taxonifID { get; set; }
        public int? nicfID { get; set; }
        public string nicfKS { get; set; }
        public string nomnicf { get; set; }
        public string xbrlcKS { get; set; }
        public decimal saldo { get; set; }
    }
}
