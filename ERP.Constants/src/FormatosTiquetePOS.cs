/*
 * Defines eight POS ticket layouts, coded 1 to 8, whose labels list the fields each layout shows,
 * such as quantity, detail, total and VAT. The static constructor builds all eight and adds them
 * to Coleccion. The properties Formatiquete1 to Formatiquete8 return them, while the backing
 * fields are named Formato1 to Formato8.
 */
namespace ERP.Constants
{
    public sealed class FormatosTiquetePOS
    {
        public FormatosTiquetePOS() {; }

        private static CodNomCollec _ColeccionTipos;
        private static CodNom _Formato1;
        private static CodNom _Formato2;
        private static CodNom _Formato3;
        private static CodNom _Formato4;
        private static CodNom _Formato5;
        private static CodNom _Formato6;
        private static CodNom _Formato7;
        private static CodNom _Formato8;

        static FormatosTiquetePOS()
        {
            _ColeccionTipos = new CodNomCollec();

            // The code is the format number as a string, so Formatiquete3 has code '3' and a label
            // starting with 'Ref, Detalle'.
            _Formato1 = new CodNom("1", "Cantidad, Detalle, VrTotal , %Iva");
            _Formato2 = new CodNom("2", "Cantidad, Detalle, VrTotal , Letra Iva");
            _Formato3 = new CodNom("3", "Ref, Detalle, VrTotal / Cantidad x VrUnitario, Letra Iva ");
            _Formato4 = new CodNom("4", "Ref Detalle / Cantidad, Vrunit, VrTotal , %Iva");
            _Formato5 = new CodNom("5", "Detalle / Cantidad, VrDtos, VrTotal , %Iva");
            _Formato6 = new CodNom("6", "Detalle / Cantidad, P.Dto, VrTotal , %Iva");
            _Formato7 = new CodNom("7", "Ref Detalle / Cantidad, VrUnit, %dto, VrTotal, %Iva");
            _Formato8 = new CodNom("8", "Cod barras, Detalle / Cantidad, VrTotal");


            // The formats are added in the order 1, 2, 3, 4, 7, 8, 5, 6 rather than by code. Each
            // property read here returns a field assigned above, so these calls must follow those
            // assignments.
            Coleccion.Add(Formatiquete1);
            Coleccion.Add(Formatiquete2);
            Coleccion.Add(Formatiquete3);
            Coleccion.Add(Formatiquete4);
            Coleccion.Add(Formatiquete7);
            Coleccion.Add(Formatiquete8);
            Coleccion.Add(Formatiquete5);
            Coleccion.Add(Formatiquete6);
        }

        /// <summary>
        /// Returns the collection filled once by the static constructor; it holds all eight
        /// formats.
        /// </summary>
        public static CodNomCollec Coleccion
        {
            get { return _ColeccionTipos; }
        }

        public static CodNom Formatiquete1
        {
            get { return _Formato1; }
        }

        public static CodNom Formatiquete2
        {
            get { return _Formato2; }
        }

        public static CodNom Formatiquete3
        {
            get { return _Formato3; }
        }

        public static CodNom Formatiquete4
        {
            get { return _Formato4; }
        }
        public static CodNom Formatiquete5
        {
            get { return _Formato5; }
        }

        public static CodNom Formatiquete6
        {
            get { return _Formato6; }
        }

        public static CodNom Formatiquete7
        {
            get { return _Formato7; }
        }

        public static CodNom Formatiquete8
        {
            get { return _Formato8; }
        }
    }
} 
