/*
 * Defines three file states, Terminado, EnCurso and Enviado, whose codes are whole words rather
 * than letters. A static constructor creates them once and adds them to Coleccion in that order.
 */
namespace ERP.Constants
{
    public sealed class EstadosArchivo
    {
        public EstadosArchivo() {; }

        private static CodNomCollec _ColeccionClases;
        private static CodNom _Terminado;
        private static CodNom _EnCurso;
        private static CodNom _enviado;

        static EstadosArchivo()
        {
            _ColeccionClases = new CodNomCollec();


            _Terminado = new CodNom("Terminado", "Terminado");
            _EnCurso = new CodNom("EnCurso", "En curso");
            // The field is _enviado in lower case while its property is Enviado. Code and label
            // are the same text except for EnCurso, which is labelled 'En curso'.
            _enviado = new CodNom("Enviado", "Enviado");

            Coleccion.Add(Terminado);
            Coleccion.Add(EnCurso);
            Coleccion.Add(Enviado);
        }

        public static CodNomCollec Coleccion
        {
            get { return _ColeccionClases; }
        }

        public static CodNom Terminado
        {
            get { return _Terminado; }
        }

        public static CodNom EnCurso
        {
            get { return _EnCurso; }
        }
        public static CodNom Enviado
        {
            get { return _enviado; }
        }
    }
} 
