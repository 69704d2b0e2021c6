/*
 * Lists five marital-status values, each a one-letter code with a label. They are created once
 * when the class is first used and exposed through static properties and through Coleccion, which
 * holds all five.
 */
namespace ERP.Constants
{
    public sealed class EstadoCivil
    {
        public EstadoCivil() {; }

        private static CodNomCollec _col;

        private static CodNom _Soltero;
        private static CodNom _Casado;
        private static CodNom _UnionLibre;
        private static CodNom _Separado;
        private static CodNom _Viudo;

        static EstadoCivil()
        {
            _col = new CodNomCollec();


            // Codes are not always the first letter of the label: Separado uses P rather than S,
            // which Soltero holds, so all five codes stay distinct.
            _Soltero = new CodNom("S", "Soltero");
            _Casado = new CodNom("C", "Casado");
            _UnionLibre = new CodNom("U", "Union libre");
            _Separado = new CodNom("P", "Separado");
            _Viudo = new CodNom("V", "Viudo");

            // These calls come after the fields are set, since the properties only read the
            // fields.
            Coleccion.Add(Soltero);
            Coleccion.Add(Casado);
            Coleccion.Add(UnionLibre);
            Coleccion.Add(Separado);
            Coleccion.Add(Viudo);
        }

        public static CodNomCollec Coleccion
        {
            get { return _col; }
        }

        public static CodNom Soltero
        {
            get { return _Soltero; }
        }

        public static CodNom Casado
        {
            get { return _Casado; }
        }

        public static CodNom UnionLibre
        {
            get { return _UnionLibre; }
        }

        public static CodNom Separado
        {
            get { return _Separado; }
        }

        public static CodNom Viudo
        {
            get { return _Viudo; }
        }

    }
} 
