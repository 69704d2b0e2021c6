/*
 * Holds a tiponumero string, a date and a cuentaID, with no behaviour.
 */
namespace ERP.Entities.Results.Document
{
    public class DocumentItcontabAuditCuentaResult
    {
        public string tiponumero { get; set; }
        public DateTime fecha { get; set; }
        public string cuentaID { get; set; }
    }
}
