/*
 * Defines six states for a delivery schedule, from Abierta through Despachada to two legalization
 * states, each with a word code. All six are built once in the static constructor. Coleccion
 * receives them in declaration order, and each property returns its stored instance.
 */
namespace ERP.Constants
{
    public sealed class EstadosPlaniEntrega
    {
        public EstadosPlaniEntrega() {; }

        private static CodNomCollec _ColeccionClases;
        private static CodNom _Abierta;
        private static CodNom _Cerrada;
        private static CodNom _Anulada;
        private static CodNom _Despachada;
        private static CodNom _LegalizaAlmacen;
        private static CodNom _LegalizaCaja;

        static EstadosPlaniEntrega()
        {
            _ColeccionClases = new CodNomCollec();
            _Abierta = new CodNom("Abierta", "Abierta");
            _Cerrada = new CodNom("Cerrada", "Cerrada");
            _Anulada = new CodNom("Anulada", "Anulada");
            _Despachada = new CodNom("Despachada", "Despachada");
            // The codes LegalizaAlmacen and LegalizaCaja are shorter than their labels,
            // 'Legalizada en almacén' and 'Legalizada en caja'.
            _LegalizaAlmacen = new CodNom("LegalizaAlmacen", "Legalizada en almacén");
            _LegalizaCaja = new CodNom("LegalizaCaja", "Legalizada en caja");

            Coleccion.Add(Abierta);
            Coleccion.Add(Cerrada);
            Coleccion.Add(Anulada);
            Coleccion.Add(Despachada);
            Coleccion.Add(LegalizaAlmacen);
            Coleccion.Add(LegalizadaCaja);
        }

        public static CodNomCollec Coleccion
        {
            get { return _ColeccionClases; }
        }

        public static CodNom Abierta
        {
            get { return _Abierta; }
        }

        public static CodNom Cerrada
        {
            get { return _Cerrada; }
        }
        public static CodNom Anulada
        {
            get { return _Anulada; }
        }

        public static CodNom Despachada
        {
            get { return _Despachada; }
        }

        public static CodNom LegalizaAlmacen
        {
            get { return _LegalizaAlmacen; }
        }
        /// <summary>
        /// The property is named LegalizadaCaja, while its field and code use LegalizaCaja and the
        /// matching warehouse property is LegalizaAlmacen; callers must use these exact names.
        /// </summary>
        public static CodNom LegalizadaCaja
        {
            get { return _LegalizaCaja; }
        }
    }
} 
