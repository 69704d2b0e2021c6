/*
 * Defines the payroll concept types as eight shared CodNom entries with two-letter codes,
 * including earnings, deductions, social security and the two apropiación kinds. All of them are
 * added to one static collection the first time the type is used. Several property names differ
 * from their field names; for example, SeguridadSocial returns _SS. Search by property name when
 * tracing usage.
 */
namespace ERP.Constants
{
    /// <summary>
    /// Definición de los tipos de conceptos de nómina
    /// </summary>
    public class TiposConceptoNomina
    {
        #region Variables privadas

        private static CodNomCollec _ColeccionClases = new CodNomCollec();
        private static CodNom _Devengado = new CodNom("DV", "Devengado");
        private static CodNom _Deducido = new CodNom("DD", "Deducido");
        private static CodNom _SS = new CodNom("SS", "Seguridad social");
        /// <summary>
        /// Both apropiación entries start with A. AF is the parafiscal one and AP the prestacional
        /// one, and their properties are ApropiacionParafiscal and ApropiacionPrestacional.
        /// </summary>
        private static CodNom _AF = new CodNom("AF", "Apropiación parafiscal");
        private static CodNom _AP = new CodNom("AP", "Apropiación prestacional");
        private static CodNom _OT = new CodNom("OT", "Otros conceptos");
        private static CodNom _DB = new CodNom("DB", "Conceptos beneficios no constituyen base salarial");
        /// <summary>
        /// Here RN means informative-only novelties that are not settled. The same code in
        /// SubTiposNomina means a retroactive run.
        /// </summary>
        private static CodNom _RN = new CodNom("RN", "Reporte de novedades sólo informativas, No se liquidan");
        #endregion

        #region Constructor
        /// <summary>
        /// Inicializacion de los valores y agregar
        /// </summary>
        static TiposConceptoNomina()
        {
            // The Add sequence differs from the declarations. AP is added before AF, and Otros,
            // declared sixth, is added last, after DB and RN.
            Coleccion.Add(Devengado);
            Coleccion.Add(Deducido);
            Coleccion.Add(SeguridadSocial);
            Coleccion.Add(ApropiacionPrestacional);
            Coleccion.Add(ApropiacionParafiscal);
            Coleccion.Add(BeneficioNoBaseSalarial);
            Coleccion.Add(ReporteNovedadesInformativas);
            Coleccion.Add(Otros);
        }

        #endregion


        #region Propiedades

        /// <summary>
        /// Propiedad Coleccion
        /// </summary>
        public static CodNomCollec Coleccion
        {
            // Returns the shared instance, so every caller works with the same collection.
            get { return _ColeccionClases; }
        }

        /// <summary>
        /// Devengado
        /// </summary>
        public static CodNom Devengado
        {
            // Each property returns the one object its field initializer built, so reads compare
            // equal by reference.
            get { return _Devengado; }
        }

        /// <summary>
        /// Deducido
        /// </summary>
        public static CodNom Deducido
        {
            get { return _Deducido; }
        }
        /// <summary>
        /// SeguridadSocial
        /// </summary>
        public static CodNom SeguridadSocial
        {
            get { return _SS; }
        }

        /// <summary>
        /// ApropiacionParafiscal
        /// </summary>
        public static CodNom ApropiacionParafiscal
        {
            get { return _AF; }
        }
        /// <summary>
        /// ApropiacionPrestacional
        /// </summary>
        public static CodNom ApropiacionPrestacional
        {
            get { return _AP; }
        }
        /// <summary>
        /// Otros
        /// </summary>
        public static CodNom Otros
        {
            get { return _OT; }
        }

        /// <summary>
        /// Beneficios que no constituyen base salarial
        /// </summary>
        public static CodNom BeneficioNoBaseSalarial
        {
            get { return _DB; }
        }

        /// <summary>
        /// Reporte de novedades informativa
        /// </summary>
        public static CodNom ReporteNovedadesInformativas
        {
            get { return _RN; }
        }
        #endregion

        #region Metodos

        #endregion
    }
}
