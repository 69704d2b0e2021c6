/*
 * Defines two CodNom values whose codes are the lowercase words revelacion and politica rather
 * than letters. Each is exposed through a read-only static property, and both are added to the
 * shared Coleccion when the type is initialized.
 */
namespace ERP.Constants
{
    public class TipoRevelaContable
    {
        private static CodNomCollec _ColeccionClases = new CodNomCollec();

        /// <summary>
        /// Coleccion
        /// </summary>
        public static CodNomCollec Coleccion { get { return TipoRevelaContable._ColeccionClases; } }

        private static CodNom _Revelacion = new CodNom("revelacion", "Revelación", null, null);

        public static CodNom Revelacion { get { return TipoRevelaContable._Revelacion; } }

        private static CodNom _Politica = new CodNom("politica", "Politica", null, null);

        public static CodNom Politica { get { return TipoRevelaContable._Politica; } }

        /// <summary>
        /// Constructor
        /// </summary>
        static TipoRevelaContable()
        {
            // Politica is added before Revelacion, the reverse of declaration order.
            TipoRevelaContable.Coleccion.Add(TipoRevelaContable.Politica);
            TipoRevelaContable.Coleccion.Add(TipoRevelaContable.Revelacion);
        }
    }
}
