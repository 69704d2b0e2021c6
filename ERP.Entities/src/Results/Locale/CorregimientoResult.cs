/*
 * Bindable corregimiento row carrying codigo, nombre, and its ciudad id and name.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Locale
{
    public class CorregimientoResult: BindableBase
    {
        public string codigo { get; set; }
        public string nombre { get; set; }
        public string ciudadID { get; set; }
        public string nomCiudad { get; set; }
    }
}
