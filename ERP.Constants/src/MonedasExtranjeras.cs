/*
 * Defines seven currencies, each with its three-letter ISO 4217 code and a label that repeats the
 * code before the name. The static constructor creates them once. Coleccion receives USD, EUR, JPY
 * and CAD first, then COP, CLP and ARS, which differs from the declaration order.
 */
namespace ERP.Constants
{
    public sealed class MonedasExtranjeras
    {
        public MonedasExtranjeras() {; }

        private static CodNomCollec _ColeccionClases;
        private static CodNom _COP;
        private static CodNom _CLP;
        private static CodNom _ARS;
        private static CodNom _USD;
        private static CodNom _EUR;
        private static CodNom _JPY;
        private static CodNom _CAD;

        static MonedasExtranjeras()
        {
            _ColeccionClases = new CodNomCollec();

            // The label prefix is the same text as the code, so 'COP' goes with the label 'COP -
            // Peso colombiano'.
            _COP = new CodNom("COP", "COP - Peso colombiano");
            _CLP = new CodNom("CLP", "CLP - Peso chileno");
            _ARS = new CodNom("ARS", "ARS - Peso argentino");
            _USD = new CodNom("USD", "USD - Estados Unidos, dólar americano");
            _EUR = new CodNom("EUR", "EUR - Unión Europea");
            _JPY = new CodNom("JPY", "JPY - Japón, yen japonés");
            _CAD = new CodNom("CAD", "CAD - Canadá, dólar canadiense");

            // The fields are set above before these calls, since each property only returns its
            // field.
            Coleccion.Add(USD);
            Coleccion.Add(EUR);
            Coleccion.Add(JPY);
            Coleccion.Add(CAD);

            Coleccion.Add(COP);
            Coleccion.Add(CLP);
            Coleccion.Add(ARS);
        }

        /// <summary>
        /// Returns the collection built once in the static constructor; nothing here reassigns it.
        /// </summary>
        public static CodNomCollec Coleccion
        {
            get { return _ColeccionClases; }
        }

        public static CodNom COP
        {
            get { return _COP; }
        }

        public static CodNom CLP
        {
            get { return _CLP; }
        }

        public static CodNom ARS
        {
            get { return _ARS; }
        }

        public static CodNom USD
        {
            get { return _USD; }
        }
        public static CodNom EUR
        {
            get { return _EUR; }
        }

        public static CodNom JPY
        {
            get { return _JPY; }
        }

        public static CodNom CAD
        {
            get { return _CAD; }
        }
    }
} 
