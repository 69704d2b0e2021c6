/*
 * Three print font sizes as shared CodNom entries. The static constructor adds them to Coleccion
 * in the order normal, small, large, after the field initializers have built them.
 */
namespace ERP.Constants
{
    public sealed class TamanosFuenteImpresion
    {
        private static CodNomCollec _col = new CodNomCollec();

        private static CodNom _Normal = new CodNom("Normal", "Normal");
        /// <summary>
        /// The code drops the tilde ("Pequeno") while the name and property keep it, so text
        /// matched against the code must use the plain-ASCII form.
        /// </summary>
        private static CodNom _Pequeño = new CodNom("Pequeno", "Pequeño");
        private static CodNom _Grande = new CodNom("Grande", "Grande");


        static TamanosFuenteImpresion()
        {
            Coleccion.Add(Normal);
            Coleccion.Add(Pequeño);
            Coleccion.Add(Grande);
        }

        public static CodNomCollec Coleccion
        {
            get { return _col; }
        }
        public static CodNom Normal
        {
            get { return _Normal; }
        }
        public static CodNom Pequeño
        {
            get { return _Pequeño; }
        }
        public static CodNom Grande
        {
            get { return _Grande; }
        }

    }
}
