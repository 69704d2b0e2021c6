/*
 * Bindable pais row: codigo, nombre and an integer empresaID.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Locale
{
    public class PaisResult:BindableBase
    {
        public string codigo { get; set; }
        public string nombre { get; set; }
        public int empresaID { get; set; }

    }
}
