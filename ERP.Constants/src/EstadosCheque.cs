/*
 * Defines eight cheque states, each using a word as its code, created once in the static
 * constructor and exposed both one by one and through Coleccion. Several field names are shorter
 * than their properties: _RecibidoPosfech backs RecibidoPosfecha, and _Aplazo backs Aplazado,
 * whose code is 'Aplazado'.
 */
namespace ERP.Constants
{
    public sealed class EstadosCheque
    {
        public EstadosCheque() {; }

        private static CodNomCollec _ColeccionClases;
        private static CodNom _Recibido;
        private static CodNom _RecibidoPosfech;
        private static CodNom _Consignado;
        private static CodNom _Aplazo;
        private static CodNom _Devuelto;
        private static CodNom _Canjeado;
        private static CodNom _Cedido;
        private static CodNom _Reemplazado;
        /// <summary>
        /// Each field must be assigned before the Add calls below, because the properties passed to
        /// Add return these fields.
        /// </summary>
        static EstadosCheque()
        {
            _ColeccionClases = new CodNomCollec();
            _Recibido = new CodNom("Recibido", "Recibido");
            _RecibidoPosfech = new CodNom("RecibidoPosfecha", "Recibído posfechado");
            _Consignado = new CodNom("Consignado", "Consignado");
            _Aplazo = new CodNom("Aplazado", "Aplazado");
            _Devuelto = new CodNom("Devuelto", "Devuelto");
            _Canjeado = new CodNom("Canjeado", "Canjeado");
            _Cedido = new CodNom("Cedido", "Cedido");
            _Reemplazado = new CodNom("Reemplazado", "Reemplazado");



            // Add order differs from declaration order: Canjeado is added before Devuelto and
            // Cedido, and Aplazado comes seventh, just before Reemplazado.
            Coleccion.Add(Recibido);
            Coleccion.Add(RecibidoPosfecha);
            Coleccion.Add(Consignado);
            Coleccion.Add(Canjeado);
            Coleccion.Add(Devuelto);
            Coleccion.Add(Cedido);
            Coleccion.Add(Aplazado);
            Coleccion.Add(Reemplazado);
        }

        /// <summary>
        /// Returns the collection created at the top of the static constructor; nothing in this
        /// class reassigns it after that.
        /// </summary>
        public static CodNomCollec Coleccion
        {
            get { return _ColeccionClases; }
        }

        public static CodNom Recibido
        {
            get { return _Recibido; }
        }

        public static CodNom RecibidoPosfecha
        {
            get { return _RecibidoPosfech; }
        }

        public static CodNom Consignado
        {
            get { return _Consignado; }
        }

        public static CodNom Aplazado
        {
            get { return _Aplazo; }
        }

        public static CodNom Devuelto
        {
            get { return _Devuelto; }
        }

        public static CodNom Canjeado
        {
            get { return _Canjeado; }
        }

        public static CodNom Cedido
        {
            get { return _Cedido; }
        }

        public static CodNom Reemplazado
        {
            get { return _Reemplazado; }
        }
    }
} 
