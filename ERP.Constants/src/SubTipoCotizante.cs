/*
 * Defines a fixed catalogue of six contributor sub-types as shared CodNom entries, each pairing a
 * code with a Spanish label, and fills one static collection with all of them the first time the
 * type is used. The codes run "1" to "6" and are text, so comparing them with a number or with
 * padded text such as "01" will not match. TipoCotizante also uses codes "1" to "4" with other
 * meanings, so a code identifies an entry only together with the catalogue it came from.
 */
namespace ERP.Constants
{
    /// <summary>
    /// Define los tipos de cotizantes
    /// </summary>
    public sealed class SubTipoCotizante
    {
        #region Variables privadas

        /// <summary>
        /// Coleccion returns this shared collection as it is. It is filled once by the static
        /// constructor and never rebuilt, so every reader sees the same instance and any change
        /// made through it.
        /// </summary>
        private static CodNomCollec _ColeccionTipos = new CodNomCollec();
        private static CodNom _DependientePensioPorVejezActivo = new CodNom("1", "Dependiente pensionado por vejez activo");
        private static CodNom _IndependientePensioPorVejezActivo = new CodNom("2", "Independiente pensionado por vejez activo");

        private static CodNom _CotizanteNoObligaCotizaaPensionesPorEdad = new CodNom("3", "Cotizante no obligado a cotización a pensiones por edad");
        private static CodNom _CotizanteConRequisitCumplidPension = new CodNom("4", "Cotizante con requisitos cumplidos para pensión");
        private static CodNom _CotizanteReconocidoImdemniza = new CodNom("5", "Cotizante aquien se le ha reconocido imdemnización");
        private static CodNom _CotizantePertenecRegimExceptuadoPension = new CodNom("6", "Cotizante perteneciente a un régimen exceptuado de pensiones");
        #endregion

        #region Constructor
        /// <summary>
        /// Inicializacion de los valores y agregar
        /// </summary>
        static SubTipoCotizante()
        {
            // The entries are added in code order "1" to "6", matching the declarations above. The
            // runtime runs this body once, after every field initializer, so none of the
            // properties read here is null.
            Coleccion.Add(SubTipoCotizante.DependientePensioPorVejezActivo);
            Coleccion.Add(SubTipoCotizante.IndependientePensioPorVejezActivo);
            Coleccion.Add(SubTipoCotizante.CotizanteNoObligaCotizaaPensionesPorEdad);
            Coleccion.Add(SubTipoCotizante.CotizanteConRequisitCumplidPension);
            Coleccion.Add(SubTipoCotizante.CotizanteReconocidoImdemniza);
            Coleccion.Add(SubTipoCotizante.CotizantePertenecRegimExceptuadoPension);

        }

        #endregion


        #region Propiedades

        /// <summary>
        /// Propiedad Coleccion
        /// </summary>
        public static CodNomCollec Coleccion
        {
            get { return _ColeccionTipos; }
        }

        /// <summary>
        /// Dependiente pensionado por vejez activo
        /// </summary>
        public static CodNom DependientePensioPorVejezActivo
        {
            get { return _DependientePensioPorVejezActivo; }
        }
        /// <summary>
        /// Independiente pensionado por vejez activo
        /// </summary>
        public static CodNom IndependientePensioPorVejezActivo
        {
            get { return _IndependientePensioPorVejezActivo; }
        }
        /// <summary>
        /// Cotizante no obligado a cotización a pensiones por edad
        /// </summary>
        public static CodNom CotizanteNoObligaCotizaaPensionesPorEdad
        {
            get { return _CotizanteNoObligaCotizaaPensionesPorEdad; }
        }

        /// <summary>
        /// Cotizante con requisitos cumplidos para pensión
        /// </summary>
        public static CodNom CotizanteConRequisitCumplidPension
        {
            get { return _CotizanteConRequisitCumplidPension; }
        }

        /// <summary>
        /// CotizanteReconocidoImdemniza
        /// </summary>
        public static CodNom CotizanteReconocidoImdemniza
        {
            get { return _CotizanteReconocidoImdemniza; }
        }

        /// <summary>
        /// CotizantePertenecRegimExceptuadoPension
        /// </summary>
        public static CodNom CotizantePertenecRegimExceptuadoPension
        {
            get { return _CotizantePertenecRegimExceptuadoPension; }
        }
        #endregion

        #region Metodos

        #endregion
    }
}
