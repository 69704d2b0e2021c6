/*
 * Lists the payroll concept sub-classes as twenty shared CodNom entries, each with a short
 * upper-case code and a Spanish label, and loads all of them into one static collection the first
 * time the type is used. By their labels, the entries cover overtime and surcharge hours,
 * sickness, withholding, severance and its interest, voluntary contributions, state support, leave
 * and absence. Codes run from two to six letters, so anything that stores or validates them needs
 * room for six characters. The Add sequence in the static constructor differs from the declaration
 * sequence, so the two lists do not line up.
 */
namespace ERP.Constants
{
    /// <summary>
    /// Definición de las sub-clases para los conceptos de nómina
    /// </summary>
    public sealed class SubClaseConceptoNomina
    {
        #region Variables privadas

        /// <summary>
        /// This is the backing store for Coleccion, created before the static constructor runs. It
        /// receives the entries only in the constructor's Add sequence.
        /// </summary>
        private static CodNomCollec _ColeccionClases = new CodNomCollec();
        /// <summary>
        /// The seven hour codes follow a pattern visible in their labels. HE starts an overtime
        /// code, a following R marks a surcharge, then D or N gives day or night, and a trailing DF
        /// marks Sundays and holidays. For example, HERNDF is a night surcharge on Sundays and
        /// holidays.
        /// </summary>
        private static CodNom _HED = new CodNom("HED", "Hora extra diurna");
        private static CodNom _HEN = new CodNom("HEN", "Hora extra nocturna");
        private static CodNom _HERN = new CodNom("HERN", "Horas Extra Recargo Nocturno");
        private static CodNom _HEDDF = new CodNom("HEDDF", "Horas Extras Diurnas Dominicales y Festivas");
        private static CodNom _HERDDF = new CodNom("HERDDF", "Horas Extras Recargos Diurnos Dominicales y Festivas");
        private static CodNom _HENDF = new CodNom("HENDF", "Horas Extras Nocturnas Dominicales y Festivas");
        private static CodNom _HERNDF = new CodNom("HERNDF", "Horas Recargo Nocturno Dominicales y Festivas");
        /// <summary>
        /// Sickness is split across three entries, ECO, EPR and ELA, each with its own code and
        /// label.
        /// </summary>
        private static CodNom _ECO = new CodNom("ECO", "Enfermedad Común");
        private static CodNom _EPR = new CodNom("EPR", "Enfermedad Profesional");
        private static CodNom _ELA = new CodNom("ELA", "Enfermedad Laboral");
        /// <summary>
        /// RF is the only two-letter code in this class. The rest use three to six letters.
        /// </summary>
        private static CodNom _RetencionEnLaFuente = new CodNom("RF", "Retención en la fuente");

        private static CodNom _CesantiasLiquidadasPagadasEfectivamenteAlEmpleado = new CodNom("CLPDE", "Cesantías liquidadas pagadas efectivamente al empleado");
        private static CodNom _InteresesCesantiasLiquidadosPagadosEfectivamenteAlEmpleado = new CodNom("ICLPDE", "Intereses a las cesantias liquidados y pagados efectivamente al empleado");
        private static CodNom _AportesVoluntariosAFondosDePensionesObligatoriasAI = new CodNom("AVFPO", "Aportes voluntarios a fondos de pensiones obligatorias régimen ahorro individual");
        private static CodNom _ApoyoEconomicoRecibidoDelEstado = new CodNom("AERE", "Apoyo Economico Eecibido Del estado");
        private static CodNom _AportesVoluntariosAFondosPensionesYCtasAFCyAVC = new CodNom("AVPAV", "Aportes Voluntarios a fondos pensiones y las cuentas AFC y AVC");
        private static CodNom _IncapacidadEnfLicMPRem = new CodNom("IELMP", "Incapacidades de enfermedad y licencias remuneradas de maternidad - paternidad");
        private static CodNom _LicYSuspNoRemuneradas = new CodNom("LSNR", "Licencias y suspensiones no remuneradas");
        /// <summary>
        /// Its label marks it as not adding hours, which sets it apart from IELMP, the other
        /// incapacity entry.
        /// </summary>
        private static CodNom _IncapacidadEnfermedadEmpresaBeneficio = new CodNom("IEBE", "Incapacidad enfermedad empresa Benecicio, no suma horas");
        private static CodNom _CajaPorAusenciasIncapacidad = new CodNom("CAI", "Caja por ausencia en incapacidades");

        #endregion

        #region Constructor
        /// <summary>
        /// Inicializacion de los valores y agregar
        /// </summary>
        static SubClaseConceptoNomina()
        {
            // The overtime entries are added in alphabetical order of code: HED, HEDDF, HEN,
            // HENDF, HERDDF, HERN, HERNDF. That is not their declaration sequence. The remaining
            // entries follow their declarations, except that AERE is added before AVFPO.
            Coleccion.Add(SubClaseConceptoNomina.HED);
            Coleccion.Add(SubClaseConceptoNomina.HEDDF);
            Coleccion.Add(SubClaseConceptoNomina.HEN);
            Coleccion.Add(SubClaseConceptoNomina.HENDF);
            Coleccion.Add(SubClaseConceptoNomina.HERDDF);
            Coleccion.Add(SubClaseConceptoNomina.HERN);
            Coleccion.Add(SubClaseConceptoNomina.HERNDF);
            Coleccion.Add(SubClaseConceptoNomina.ECO);
            Coleccion.Add(SubClaseConceptoNomina.EPR);
            Coleccion.Add(SubClaseConceptoNomina.ELA);
            Coleccion.Add(SubClaseConceptoNomina.RetencionEnLaFuente);
            Coleccion.Add(SubClaseConceptoNomina.CesantiasLiquidadasPagadasEfectivamenteAlEmpleado);
            Coleccion.Add(SubClaseConceptoNomina.InteresesCesantiasLiquidadosPagadosEfectivamenteAlEmpleado);
            Coleccion.Add(SubClaseConceptoNomina.ApoyoEconomicoRecibidoDelEstado);
            Coleccion.Add(SubClaseConceptoNomina.AportesVoluntariosAFondosDePensionesObligatoriasAI);
            Coleccion.Add(SubClaseConceptoNomina.AportesVoluntariosAFondosPensionesYCtasAFCyAVC);
            Coleccion.Add(SubClaseConceptoNomina.IncapacidadEnfLicMPRem);
            Coleccion.Add(SubClaseConceptoNomina.LicYSuspNoRemuneradas);
            Coleccion.Add(SubClaseConceptoNomina.IncapacidadEnfermedadEmpresaBeneficio);
            // CAI is added last, matching its place in the declarations.
            Coleccion.Add(SubClaseConceptoNomina.CajaPorAusenciasIncapacidad);
        }

        #endregion


        #region Propiedades

        /// <summary>
        /// Propiedad Coleccion
        /// </summary>
        public static CodNomCollec Coleccion
        {
            // Returns the shared instance itself, so all callers see the same contents.
            get { return _ColeccionClases; }
        }

        /// <summary>
        /// Hora extra diurna
        /// </summary>
        public static CodNom HED
        {
            // Each property returns the one object built by its field initializer, so reference
            // equality holds between reads.
            get { return _HED; }
        }

      
        /// <summary>
        /// Hora extra nocturna
        /// </summary>
        public static CodNom HEN
        {
            get { return _HEN; }
        }

        /// <summary>
        /// Horas Extra Recargo Nocturno
        /// </summary>
        public static CodNom HERN
        {
            get { return _HERN; }
        }

        /// <summary>
        /// Horas Extras Diurnas Dominicales y Festivas
        /// </summary>
        public static CodNom HEDDF
        {
            get { return _HEDDF; }
        }

        /// <summary>
        /// Horas Extras Recargos Diurnos Dominicales y Festivas
        /// </summary>
        public static CodNom HERDDF
        {
            get { return _HERDDF; }
        }

        /// <summary>
        /// HENDF
        /// </summary>
        public static CodNom HENDF
        {
            get { return _HENDF; }
        }


        /// <summary>
        /// HERNDF
        /// </summary>
        public static CodNom HERNDF
        {
            get { return _HERNDF; }
        }

        /// <summary>
        /// ECO
        /// </summary>
        public static CodNom ECO
        {
            get { return _ECO; }
        }

        /// <summary>
        /// EPR
        /// </summary>
        public static CodNom EPR
        {
            get { return _EPR; }
        }

        /// <summary>
        /// ELA 
        /// </summary>
        public static CodNom ELA
        {
            get { return _ELA; }
        }

        /// <summary>
        /// RetencionEnLaFuente
        /// </summary>
        public static CodNom RetencionEnLaFuente
        {
            get { return _RetencionEnLaFuente; }
        }


        /// <summary>
        /// CesantiasLiquidadasPagadasEfectivamenteAlEmpleado
        /// </summary>
        public static CodNom CesantiasLiquidadasPagadasEfectivamenteAlEmpleado
        {
            get { return _CesantiasLiquidadasPagadasEfectivamenteAlEmpleado; }
        }

        /// <summary>
        /// InteresesCesantiasLiquidadosPagadosEfectivamenteAlEmpleado
        /// </summary>
        public static CodNom InteresesCesantiasLiquidadosPagadosEfectivamenteAlEmpleado
        {
            get { return _InteresesCesantiasLiquidadosPagadosEfectivamenteAlEmpleado; }
        }

        /// <summary>
        /// AportesVoluntariosAFondosDePensionesObligatoriasAI
        /// </summary>
        public static CodNom AportesVoluntariosAFondosDePensionesObligatoriasAI
        {
            get { return _AportesVoluntariosAFondosDePensionesObligatoriasAI; }
        }

        /// <summary>
        /// ApoyoEconomicoRecibidoDelEstado
        /// </summary>
        public static CodNom ApoyoEconomicoRecibidoDelEstado
        {
            get { return _ApoyoEconomicoRecibidoDelEstado; }
        }

        /// <summary>
        /// AportesVoluntariosAFondosPensionesYCtasAFCyAVC
        /// </summary>
        public static CodNom AportesVoluntariosAFondosPensionesYCtasAFCyAVC
        {
            get { return _AportesVoluntariosAFondosPensionesYCtasAFCyAVC; }
        }

        /// <summary>
        /// IncapacidadEnfLicMPRem
        /// </summary>
        public static CodNom IncapacidadEnfLicMPRem
        {
            get { return _IncapacidadEnfLicMPRem; }
        }

        /// <summary>
        /// LicYSuspNoRemuneradas
        /// </summary>
        public static CodNom LicYSuspNoRemuneradas
        {
            get { return _LicYSuspNoRemuneradas; }
        }

        /// <summary>
        /// IncapacidadEnfermedadEmpresaBeneficio
        /// </summary>
        public static CodNom IncapacidadEnfermedadEmpresaBeneficio
        {
            get { return _IncapacidadEnfermedadEmpresaBeneficio; }
        }

        /// <summary>
        /// CajaPorAusenciasIncapacidad
        /// </summary>
        public static CodNom CajaPorAusenciasIncapacidad
        {
            get { return _CajaPorAusenciasIncapacidad; }
        }

        #endregion

        #region Metodos

        #endregion
    }
}
