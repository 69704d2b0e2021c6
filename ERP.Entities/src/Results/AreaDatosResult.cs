/*
 * Holds one data-area record with its parent area, extension and company names; although it
 * derives from BindableBase, its members are plain auto-properties that raise no change
 * notification.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results
{
    public class AreaDatosResult : BindableBase
    {
        public int id { get; set; }
        public string codigo { get; set; }
        public string nombre { get; set; }
        public int? padreID { get; set; }
        public string nomareapadre { get; set; }
        public bool tienext { get; set; }
        public string agrupa { get; set; }
        public string extensionag { get; set; }
        public int empresaID { get; set; }
        public string nomempresa { get; set; }
        public bool esNif { get; set; }

    }
}
