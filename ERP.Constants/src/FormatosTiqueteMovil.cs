/*
 * Static catalog of five mobile ticket layouts, each a CodNom whose code is a digit string from
 * "1" to "5" and whose name lists the printed columns. Field initializers build the shared
 * collection and entries before the static constructor runs, so the constructor can add all five
 * to Coleccion in order. The properties then return those same shared instances.
 */
namespace ERP.Constants
{
    public sealed class FormatosTiqueteMovil
    {
        private static CodNomCollec _ColeccionTipos = new CodNomCollec();

        /// <summary>
        /// Codes are strings, so a stored layout number must be compared as text, e.g. "4" and not
        /// 4.
        /// </summary>
        private static CodNom _Formato1 = new CodNom("1", "Cantidad, Detalle, VrUnit, VrTotal, %Iva");
        private static CodNom _Formato2 = new CodNom("2", "Cantidad, Detalle, VrTotal , %Iva");
        private static CodNom _Formato3 = new CodNom("3", "Cantidad, Detalle, VrPrecio, %Dto, VrTotal, %Iva");
        private static CodNom _Formato4DobleLin = new CodNom("4", "Cantidad, Detalle(1+), VrPrecio, %Dto, VrTotal, %Iva");
        private static CodNom _Formato5 = new CodNom("5", "Cod, Nombre, Cantidad, %Dto, VrUnit y VrTotal Detallado por línea");


        static FormatosTiqueteMovil()
        {
            Coleccion.Add(Formatiquete1);
            Coleccion.Add(Formatiquete2);
            Coleccion.Add(Formatiquete3);
            Coleccion.Add(Formatiquete4DobleLin);
            Coleccion.Add(Formatiquete5);
        }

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
        public static CodNom Formatiquete4DobleLin
        {
            get { return _Formato4DobleLin; }
        }
        public static CodNom Formatiquete5
        {
            get { return _Formato5; }
        }

    }
}
