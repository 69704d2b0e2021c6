/*
 * Defines the payroll run sub-types as nine shared CodNom entries with two-letter codes. They
 * cover periodic, vacation, primas and final settlement runs, year-end consolidation, opening
 * balances, retroactive runs, and the two electronic individual payroll update notes. All nine are
 * put into one static collection the first time the type is used, and each is also reachable
 * through its own property.
 */
namespace ERP.Constants
{
    /// <summary>
    /// Define los tipos de conceptos de nómina
    /// </summary>
    public sealed class SubTiposNomina
    {
        #region Variables privadas

        /// <summary>
        /// Its initializer creates it before the static constructor fills it. Coleccion returns
        /// this instance, not a copy.
        /// </summary>
        private static CodNomCollec _ColeccionTipos = new CodNomCollec();
        private static CodNom _LiquidacionPeriodica = new CodNom("GE", "Liquidación periódica de nómina");
        private static CodNom _LiquidacionVacaciones = new CodNom("VA", "Liquidación vacaciones");
        private static CodNom _LiquidacionPrimas = new CodNom("PR", "Liquidación de primas");
        private static CodNom _LiquidacionFinal = new CodNom("LF", "Liquidación final");
        private static CodNom _ConsolidarPrestaciones = new CodNom("CP", "Consolidar prestaciones fin de año");
        private static CodNom _SaldosInicialesNomina = new CodNom("SN", "Saldos Iniciales de Nómina");
        /// <summary>
        /// TiposConceptoNomina also uses the code "RN" for an unrelated entry, so a bare "RN" is
        /// ambiguous unless the catalogue it belongs to is known.
        /// </summary>
        private static CodNom _RetroactivoNomina = new CodNom("RN", "Retroactivo de Nómina");
        /// <summary>
        /// NR and NE differ only in the last letter, which matches the label endings Reemplazo and
        /// Eliminación.
        /// </summary>
        private static CodNom _NominaIndividualEActualizacionR = new CodNom("NR", "Nómina Individual Electrónica de actualización - Reemplazo");
        private static CodNom _NominaIndividualEActualizacionE = new CodNom("NE", "Nómina Individual Electrónica de actualización - Eliminación");

        #endregion

        #region Constructor
        /// <summary>
        /// Inicializacion de los valores y agregar
        /// </summary>
        static SubTiposNomina()
        {
            // The Add sequence puts LiquidacionPrimas before LiquidacionVacaciones, the reverse of
            // their declarations. Every other entry follows the declaration sequence.
            Coleccion.Add(SubTiposNomina.LiquidacionPeriodica);
            Coleccion.Add(SubTiposNomina.LiquidacionPrimas);
            Coleccion.Add(SubTiposNomina.LiquidacionVacaciones);
            Coleccion.Add(SubTiposNomina.LiquidacionFinal);
            Coleccion.Add(SubTiposNomina.ConsolidarPrestaciones);
            Coleccion.Add(SubTiposNomina.SaldosInicialesNomina);
            Coleccion.Add(SubTiposNomina.RetroactivoNomina);
            Coleccion.Add(SubTiposNomina.NominaIndividualEActualizacionR);
            Coleccion.Add(SubTiposNomina.NominaIndividualEActualizacionE);
        }

        #endregion


        #region Propiedades

        /// <summary>
        /// Propiedad Coleccion
        /// </summary>
        public static CodNomCollec Coleccion
        {
            // Every caller gets the same shared collection, filled once.
            get { return _ColeccionTipos; }
        }

        /// <summary>
        /// Liquidación periódica de nómina
        /// </summary>
        public static CodNom LiquidacionPeriodica
        {
            // Each property returns the single instance built by its initializer, so repeated
            // reads compare equal by reference.
            get { return _LiquidacionPeriodica; }
        }

        /// <summary>
        /// Liquidación vacaciones
        /// </summary>
        public static CodNom LiquidacionVacaciones
        {
            get { return _LiquidacionVacaciones; }
        }

        /// <summary>
        /// Liquidación de primas
        /// </summary>
        public static CodNom LiquidacionPrimas
        {
            get { return _LiquidacionPrimas; }
        }

        /// <summary>
        /// Liquidación final
        /// </summary>
        public static CodNom LiquidacionFinal
        {
            get { return _LiquidacionFinal; }
        }

        /// <summary>
        /// Consolidar prestaciones fin de año
        /// </summary>
        public static CodNom ConsolidarPrestaciones
        {
            get { return _ConsolidarPrestaciones; }
        }

        /// <summary>
        /// Saldos Iniciales de Nómina
        /// </summary>
        public static CodNom SaldosInicialesNomina
        {
            get { return _SaldosInicialesNomina; }
        }

        /// <summary>
        /// Retroactivo de Nómina
        /// </summary>
        public static CodNom RetroactivoNomina
        {
            get { return _RetroactivoNomina; }
        }


        /// <summary>
        /// Nómina Individual Electrónica de actualización - Reemplazo
        /// </summary>
        public static CodNom NominaIndividualEActualizacionR
        {
            get { return _NominaIndividualEActualizacionR; }
        }

        /// <summary>
        /// Nómina Individual Electrónica de actualización - Eliminación
        /// </summary>
        public static CodNom NominaIndividualEActualizacionE
        {
            get { return _NominaIndividualEActualizacionE; }
        }

        #endregion

        #region Metodos

        #endregion
    }
}
