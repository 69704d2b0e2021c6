using ERP;

namespace ERP.Constants

{
    /// <summary>
    /// Warehouse settlement types with the codes "RD", "DP" and "DT". TipoOperacionLog uses "RD"
    /// and "DP" for different entries, so a code is unique only within its own class.
    /// </summary>
    public sealed class TipoLegalizaAlmacen
    {
         /// <summary>
        /// Coleccion
        /// </summary>
        private static CodNomCollec _ColeccionClases = new CodNomCollec();

        /// <summary>
        /// Coleccion
        /// </summary>
        public static CodNomCollec Coleccion { get { return TipoLegalizaAlmacen._ColeccionClases; } }

        /// <summary>
        /// ReDespacho
        /// </summary>
        private static CodNom _ReDespacho = new CodNom("RD", "ReDespacho", null, null);

        /// <summary>
        /// ReDespacho
        /// </summary>
        public static CodNom ReDespacho { get { return TipoLegalizaAlmacen._ReDespacho; } }

        /// <summary>
        /// Devolución de venta parcial
        /// </summary>
        private static CodNom _DevolVentaParcial = new CodNom("DP", "Devolución de venta parcial", null, null);

        /// <summary>
        /// Devolución de venta parcial
        /// </summary>
        public static CodNom DevolVentaParcial { get { return TipoLegalizaAlmacen._DevolVentaParcial; } }

        /// <summary>
        /// Devolución de venta total
        /// </summary>
        private static CodNom _DevolVentaTotal = new CodNom("DT", "Devolución de venta total", null, null);

        /// <summary>
        /// Devolución de venta total
        /// </summary>
        public static CodNom DevolVentaTotal { get { return TipoLegalizaAlmacen._DevolVentaTotal; } }

        /// <summary>
        /// Constructor
        /// </summary>
        static TipoLegalizaAlmacen()
        {
            // Unqualified names resolve to this class's own static members. The entries are added
            // in declaration order.
            Coleccion.Add(ReDespacho);
            Coleccion.Add(DevolVentaParcial);
            Coleccion.Add(DevolVentaTotal);
        }

    }
}
