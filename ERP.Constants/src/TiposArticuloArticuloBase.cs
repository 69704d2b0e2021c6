using ERP.Constants;

namespace ERP.Constants
{
    public sealed class TiposArticuloArticuloBase
    {
        /// <summary>
        /// Starts at 1, so the default value 0 is not a defined member.
        /// </summary>
        public enum TipoArticuloArticuloBase
        {
            Articulo = 1,
            Servicio = 2
        }
    }
}
