/*
 * Defines five portfolio ratings, each a code letter from A to E paired with a display name. They
 * are built once in the static constructor and exposed through static read-only properties.
 * Coleccion receives all five in order from A to E, and each named property returns the single
 * instance stored for that rating.
 */
namespace ERP.Constants
{
    public sealed class CalificacionesCartera
    {
        public CalificacionesCartera() {; }

        private static CodNomCollec _Coleccion;
        private static CodNom _Excelente;
        private static CodNom _Bueno;
        private static CodNom _Aceptable;
        private static CodNom _Regular;
        private static CodNom _Malo;

        /// <summary>
        /// The fields are assigned before the Add calls because the properties passed to Add only
        /// read those fields; reversing the order would add unassigned values.
        /// </summary>
        static CalificacionesCartera()
        {

            _Coleccion = new CodNomCollec();
            _Excelente = new CodNom("A", "Excelente (cupo extendido)");
            _Bueno = new CodNom("B", "Bueno");
            _Aceptable = new CodNom("C", "Aceptable");
            _Regular = new CodNom("D", "Regular");
            _Malo = new CodNom("E", "Malo");


            Coleccion.Add(Excelente);
            Coleccion.Add(Bueno);
            Coleccion.Add(Aceptable);
            Coleccion.Add(Regular);
            Coleccion.Add(Malo);

        }

        public static CodNomCollec Coleccion
        {
            get { return _Coleccion; }
        }

        public static CodNom Excelente
        {
            get { return _Excelente; }
        }
        public static CodNom Bueno
        {
            get { return _Bueno; }
        }
        public static CodNom Aceptable
        {
            get { return _Aceptable; }
        }
        public static CodNom Regular
        {
            get { return _Regular; }
        }
        public static CodNom Malo
        {
            get { return _Malo; }
        }
    }
} 
