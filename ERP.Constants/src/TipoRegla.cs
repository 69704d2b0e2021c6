namespace ERP.Constants
{
    /// <summary>
    /// TipoRegla
    /// </summary>
    public class TipoRegla
    {
        /// <summary>
        /// Coleccion
        /// </summary>
        private static CodNomCollec _ColeccionClases = new CodNomCollec();

        /// <summary>
        /// Coleccion
        /// </summary>
        public static CodNomCollec Coleccion { get { return TipoRegla._ColeccionClases; } }

        /// <summary>
        /// Comisiones
        /// </summary>
        private static CodNom _Comision = new CodNom("C", "Comisiones", null, null);

        /// <summary>
        /// Comisiones
        /// </summary>
        public static CodNom Comision { get { return TipoRegla._Comision; } }

        /// <summary>
        /// Metas de venta
        /// </summary>
        private static CodNom _Meta = new CodNom("M", "Metas de venta", null, null);

        /// <summary>
        /// Metas de venta
        /// </summary>
        public static CodNom MetaVenta { get { return TipoRegla._Meta; } }

        /// <summary>
        /// Constructor
        /// </summary>
        static TipoRegla()
        {
            // Comision is added first and MetaVenta second. The property MetaVenta returns the
            // field _Meta, which has the code "M".
            TipoRegla.Coleccion.Add(TipoRegla.Comision);
            TipoRegla.Coleccion.Add(TipoRegla.MetaVenta);
        }
    }
}
