/*
 * Exposes the identity-document types for the Bancolombia payment file: five single-digit codes
 * from "1" to "5", plus Ninguno, whose code is an empty string. The static constructor assigns all
 * six fields, then adds them to Coleccion in that same order. The properties just return those
 * fields.
 */
namespace ERP.Constants.Bancolombia
{
	/// <summary>
	/// Indica los tipos de documento que se pueden incluir en el plano de pagos bancolombia
	/// </summary>
	public sealed class TipoDocumentoPlanoBanco
    {
        private static CodNomCollec _col;
        private static CodNom _Cedula;
        private static CodNom _CedulaExtranjeria;
        private static CodNom _Nit;
        private static CodNom _TarjetaIdentidad;
        private static CodNom _Pasaporte;
        private static CodNom _Ninguno;

        static TipoDocumentoPlanoBanco()
        {
            _col = new CodNomCollec();
            _Cedula = new CodNom("1", "Cédula");
            _CedulaExtranjeria = new CodNom("2", "Cédula de extranjeria");
            _Nit = new CodNom("3", "Nit");
            _TarjetaIdentidad = new CodNom("4", "Tarjeta de identidad");
            _Pasaporte = new CodNom("5", "Pasaporte");
            // Ninguno carries an empty code and is added last, after the five numbered types.
            _Ninguno = new CodNom("", "Ninguno");

            // These calls run after every assignment, so each Add receives a non-null value from
            // its property.
            Coleccion.Add(Cedula);
            Coleccion.Add(CedulaExtranjeria);
            Coleccion.Add(Nit);
            Coleccion.Add(TarjetaIdentidad);
            Coleccion.Add(Pasaporte);
            Coleccion.Add(Ninguno);
        }

        public static CodNomCollec Coleccion { get { return _col; } }

        public static CodNom Cedula { get { return _Cedula; } }

        public static CodNom CedulaExtranjeria { get { return _CedulaExtranjeria; } }

        public static CodNom Nit { get { return _Nit; } }

        public static CodNom TarjetaIdentidad { get { return _TarjetaIdentidad; } }

        public static CodNom Pasaporte { get { return _Pasaporte; } }

        public static CodNom Ninguno { get { return _Ninguno; } }
    }
}
