/*
 * Defines the two states of a physical count, started and finished, with the word codes
 * ConteoIniciado and ConteoTerminado. The static constructor creates both once and adds them to
 * Coleccion in that order.
 */
namespace ERP.Constants
{
    public sealed class EstadosConteofisico
    {
        public EstadosConteofisico() {; }

        private static CodNomCollec _ColeccionClases;
        private static CodNom _ConteoIniciado;
        private static CodNom _ConteoTerminado;

        static EstadosConteofisico()
        {
            _ColeccionClases = new CodNomCollec();


            _ConteoIniciado = new CodNom("ConteoIniciado", "Conteo fisico iniciado");
            _ConteoTerminado = new CodNom("ConteoTerminado", "Conteo fisico terminado");

            // The properties read the fields set just above, so these calls must come after the
            // assignments.
            Coleccion.Add(ConteoIniciado);
            Coleccion.Add(ConteoTerminado);
        }

        public static CodNomCollec Coleccion
        {
            get { return _ColeccionClases; }
        }

        public static CodNom ConteoIniciado
        {
            get { return _ConteoIniciado; }
        }

        public static CodNom ConteoTerminado
        {
            get { return _ConteoTerminado; }
        }
    }
} 
