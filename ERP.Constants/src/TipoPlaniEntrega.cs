/*
 * Defines three CodNom values: Facturacion (F), Documentacion (D) and Pedidos (P). Each is kept in
 * a static field and returned by a read-only property, and all three are added to the shared
 * Coleccion in declaration order when the type initializer runs.
 */
using ERP;

namespace ERP.Constants
{
    public sealed class TipoPlaniEntrega
    {
        /// <summary>
        /// Coleccion
        /// </summary>
        static CodNomCollec _col = new CodNomCollec();
        /// <summary>
        /// Coleccion
        /// </summary>
        public static CodNomCollec Coleccion { get { return TipoPlaniEntrega._col; } }

        /// <summary>
        /// Facturacion
        /// </summary>
        static CodNom _Facturacion = new CodNom("F", "Facturacion", null, null);

        /// <summary>
        /// Facturacion
        /// </summary>
        public static CodNom Facturacion { get { return TipoPlaniEntrega._Facturacion; } }

        /// <summary>
        /// Documentacion
        /// </summary>
        static CodNom _Documentacion = new CodNom("D", "Documentacion", null, null);

        public static CodNom Documentacion { get { return TipoPlaniEntrega._Documentacion; } }

        static CodNom _Pedidos = new CodNom("P", "Pedidos", null, null);

        public static CodNom Pedidos { get { return TipoPlaniEntrega._Pedidos; } }

        /// <summary>
        /// Runs once, after the three field initializers, so each value passed to Add already
        /// exists. The adds follow the order F, D, P.
        /// </summary>
        static TipoPlaniEntrega()
        {
            TipoPlaniEntrega.Coleccion.Add(TipoPlaniEntrega.Facturacion);
            TipoPlaniEntrega.Coleccion.Add(TipoPlaniEntrega.Documentacion);
            TipoPlaniEntrega.Coleccion.Add(TipoPlaniEntrega.Pedidos);
        }

    }
}
