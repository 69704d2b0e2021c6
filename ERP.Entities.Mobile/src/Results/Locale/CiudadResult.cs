/*
 * Holds one city with its department code and name, plus a selection flag, on top of BindableBase.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Mobile.Results.Locale
{
    public class CiudadResult : BindableBase
    {
        public string codigo { get; set; }

        public string nombre { get; set; }

        public string dptoID { get; set; }
        public string nomDpto { get; set; }

        public bool Seleccionada { get; set; }
    }
}
