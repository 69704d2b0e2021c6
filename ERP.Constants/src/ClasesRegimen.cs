namespace ERP.Constants
{
    public sealed class ClasesRegimen
    {
        public ClasesRegimen() {; }

        private static CodNomCollec _Coleccion;
        private static CodNom _Comun;
        private static CodNom _Simplificado;
        private static CodNom _Especial;
        private static CodNom _ImpoConsumo;

        static ClasesRegimen()
        {

            _Coleccion = new CodNomCollec();
            // The property names differ from the labels: Comun is labelled as VAT responsible and
            // Simplificado as not VAT responsible.
            _Comun = new CodNom("C", "Responsable de IVA");
            _Simplificado = new CodNom("S", "No responsable de IVA");
            _Especial = new CodNom("E", "Régimen Especial");
            _ImpoConsumo = new CodNom("I", "Responsable impuesto al consumo");


            Coleccion.Add(Comun);
            Coleccion.Add(Simplificado);
            Coleccion.Add(Especial);
            Coleccion.Add(ImpoConsumo);

        }

        public static CodNomCollec Coleccion
        {
            get { return _Coleccion; }
        }

        public static CodNom Comun
        {
            get { return _Comun; }
        }
        public static CodNom Simplificado
        {
            get { return _Simplificado; }
        }
        public static CodNom Especial
        {
            get { return _Especial; }
        }
        public static CodNom ImpoConsumo
        {
            get { return _ImpoConsumo; }
        }



    }
} 
