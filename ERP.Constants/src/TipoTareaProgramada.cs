namespace ERP.Constants
{
    /// <summary>
    /// Representa a los tipos de tareas programadas para cuando el servicio del aplicativo WindowsServicesApp
    /// hace uso de las tareas programadas
    /// </summary>
    public sealed class TipoTareaProgramada
    {
        /// <summary>
        /// Catalogue of scheduled task kinds. Each code is the name of the matching public
        /// property.
        /// </summary>
        private static CodNomCollec _ColeccionClases;
        private static CodNom _ProcesarDocumento;
        private static CodNom _CreaRemision;

        static TipoTareaProgramada()
        {
            _ColeccionClases = new CodNomCollec();
            // nameof makes each code equal to its property name, so here the code is
            // "ProcesaDocumento". Renaming the property silently changes the code, and task
            // records stored with the old name would no longer match.
            _ProcesarDocumento = new CodNom(nameof(ProcesaDocumento), "Procesar documento");
            _CreaRemision = new CodNom(nameof(CreaRemisionDesdeFactura), "Crear remisión desde factura");

            Coleccion.Add(ProcesaDocumento);
            Coleccion.Add(CreaRemisionDesdeFactura);
        }

        public static CodNomCollec Coleccion { get { return _ColeccionClases; } }

        public static CodNom ProcesaDocumento { get { return _ProcesarDocumento; } }

        public static CodNom CreaRemisionDesdeFactura { get { return _CreaRemision; } }
    }
}
