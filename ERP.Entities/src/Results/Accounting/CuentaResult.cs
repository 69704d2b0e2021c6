/*
 * Row with codigox, the parent's codigopadrex, two name texts, nat and two flags. It derives from
 * BindableBase, but its auto-properties raise no change notification when assigned.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Accounting
{
    public class CuentaResult : BindableBase
    {
        public int id { get; set; }
        public string codigox { get; set; }
        public string codigopadrex { get; set; }
        public string nombre { get; set; }
        public string nombrecod { get; set; }
        public string nat { get; set; }
        public bool tienemenor { get; set; }
        public bool mapeadanif { get; set; }
    }
}
