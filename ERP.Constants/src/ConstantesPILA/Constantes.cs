namespace ERP.Constants.ConstantesPILA
{
	/// <summary>
	/// Define los tipos de aportante
	/// </summary>
	public class TipoAportante
	{
		/// <summary>
		/// Empleador
		/// </summary>
		public const int Empleador = 1;

		/// <summary>
		/// Independiente
		/// </summary>
		public const int Independiente = 2;

		/// <summary>Entidades y Universidades Públicas</summary>
		public const int EntidadesUniversidadesPublicas = 3;

		/// <summary>Agremiaciones o Asociaciones</summary>
		public const int AgremiacionesAsociaciones = 4;

		/// <summary>Coperativas – Precooperativas</summary>
		public const int CooperativasPrecooperativas = 5;

		/// <summary>Misiones Diplomáticas</summary>
		public const int MisionesDiplomaticas = 6;
	}

	/// <summary>
	/// Define los tipos de cotizante
	/// </summary>
	public class TipoCotizante
	{
		/// <summary>Dependiente</summary>
		public const int Dependiente = 1;
			/// <summary>Servicio Doméstico</summary>
			public const int ServicioDomestico = 2;
				/// <summary>Independiente</summary>
				public const int Independiente = 3;
					/// <summary>
					/// MadreSustituta has no summary, unlike its neighbours. The cotizante codes
					/// are not consecutive: after 4 comes 12, with further gaps, so code must not
					/// treat them as a dense range or an array index. These are const, so their
					/// values are compiled into calling code, and changing one requires rebuilding
					/// every assembly that uses it.
					/// </summary>
					public const int MadreSustituta = 4;
                    /// <summary>Aprendices Lectiva</summary>
                    public const int AprendicesLectiva = 12;

                    /// <summary>Trabajador independiente perteneciente a la agremiación IndependienteAsociado</summary>
                    public const int IndependienteAsociado = 16;

                    /// <summary>Funcionarios públicos Entidades Con Regímenes Especiales y/o Exceptuados SIN TOPE DE IBC</summary>
                    public const int FuncionariosPublicosSinTopeIBC = 18;
                    
                    /// <summary>Aprendices de etapa productica SENA</summary>
                    public const int AprendicesEtapaProductiva = 19;

                    /// <summary>Estudiantes Aportes voluntarios a pensiones art 19 Ley 789 de 2002</summary>
                    public const int EstudintesLey789 = 20;

                    /// <summary>Estudiantes de postgrado en salud</summary>
                    public const int EstudiantesPostGradoSalud = 21;

                    /// <summary>Profesores de establecimientos particulares que no están afiliados al Fondo de Pasivo Social de Docentes</summary>
                    public const int ProfesorEstablesimientoParticular = 22;

                    /// <summary>Estudiantes que realizan aporte a Riesgos Laborales</summary>
                    public const int EstudiantesAporteRiesgoLaboral = 23;

                    /// <summary>Dependiente ONG, Cooperativas de trabajo asociado</summary>
                    public const int DepedienteEntidades = 30;

                    /// <summary>Cooperados TSS</summary>
                    public const int Cooperados = 31;

                    /// <summary>Cotizante miembro de la carrera diplomática</summary>
                    public const int CotizanteMiembroCarreraDiplomatica = 32;

                    /// <summary>Beneficiario del fondo de pensiones públicas del nivel nacional</summary>
                    public const int BeneficiarioFondoPensional = 33;

                    /// <summary>Concejal de municipios y distritos amparado por póliza-Salud</summary>
                    public const int ConcejalAmparadoPolizaSalud = 34;

                    /// <summary>Concejal de municipios y distritos no amparado por póliza-Salud</summary>
                    public const int ConcejalNoAmparadoPolizaSalud = 35;

                    /// <summary>Consejal Municipal no amparado por poliza en salud que es beneficiario del fondo de solidaridad</summary>
                    public const int ConsejalMunicipalNoPolizaSaludBeneficiarioFondoSolidaridad = 36;

                    /// <summary>Beneficiario – Régimen Subsidiado- Actividad Económica</summary>
                    public const int BeneficiarioUPCAdicional = 40;

                    /// <summary>Trabajador independiente con ingreso menor a 1 SMLV con afiliación a salud</summary>
                    public const int CotizanteIndependientePagpSalud = 42;

                    /// <summary>Trabajador independiente o con ingreso mensual menor a 1 SMLV Pensiones</summary>
                    public const int CotizanteAPensionesPagoTerceros = 43;

                    /// <summary>Dependiente Contemplado Decreto 2616 de 2013 Salario >= al mes</summary>
                    public const int CotizanteDependienteEmpleoEmergenciaMayorIgualMes = 44;

                    /// <summary>Dependiente Contemplado Decreto 2616 de 2013 Salario &lt; al mes</summary>
                    public const int CotizanteDependienteEmpleoEmergenciaMenosMes = 45;

                    /// <summary>Trabajador dependiente entidad beneficiaria de sistema general de participaciones</summary>
                    public const int TrabajadorDependienteEntidadBeneficiariaSistemaGeneral = 47;

                    /// <summary>Trabajador de tiempo parcial pagos igual o mayores a 1 SMLMV</summary>
                    public const int TrabajadorTiempoParcial = 51;

                    /// <summary>Beneficiario mecanismo de protección al cesante</summary>
                    public const int BeneficiarioMecanismoProteccionCesante = 52;

                    /// <summary>Afiliado participe ahorro individual ISS</summary>
                    public const int AfiliadoParticipe = 53;

                    /// <summary>Pre pensionado con cuotas partes pensionales entidad en liquidacion</summary>
                    public const int PrepensionadoEntidadLiquidacion = 54;

                    /// <summary>Afiliado participe dependiente ahorro individual ISS</summary>
                    public const int AfiliadoParticipeDependiente = 55;

                    /// <summary>Pre pensionado aporte voluntario en salud en casos que no exiten aportes en pensiones</summary>
                    public const int PrepensionadoAporteVoluntarioSAlud = 56;

                    /// <summary>Estudiante lectivo práctica laboral sector público</summary>
                    public const int EstudiantePracticasLaboralesSectorPublico = 58;

    }

	/// <summary>
	/// Define los tipos de documento de identidad del Aportante
	/// </summary>
	public class TipoDocAportante
	{
		/// <summary>Nit</summary>
		public const string Nit = "NI";

		/// <summary>Cédula de ciudadanía</summary>
		public const string CedulaCiudadania = "CC";

		/// <summary>Cédula de extranjería</summary>
		public const string CedulaExtrangeria = "CE";

		/// <summary>Tarjeta -de - Identidad</summary>
		public const string TarjetaIdentidad = "TI";

		/// <summary>Pasaporte</summary>
		public const string Pasaporte = "PA";

		/// <summary>Carnet diplomático</summary>
		public const string CarnetDiplomatico = "CD";

		/// <summary>Salvoconducto de permanencia</summary>
		public const string SalvoconductoPermanencia = "SC";
	}

	/// <summary>
	/// Define los tipos de documento de identidad del Cotizante
	/// </summary>
	public class TipoDocCotizante
	{
		/// <summary>Cédula de ciudadanía</summary>
		public const string CedulaCiudadania = "CC";

		/// <summary>Cédula de extranjería</summary>
		public const string CedulaExtrangeria = "CE";

		/// <summary>Tarjeta -de - Identidad</summary>
		public const string TarjetaIdentidad = "TI";

		/// <summary>Pasaporte</summary>
		public const string Pasaporte = "PA";

		/// <summary>Carné diplomático</summary>
		public const string CarneDiplomatico = "CD";

		/// <summary>Salvoconducto de permanencia</summary>
		public const string SalvoconductoPermanencia = "SC";

		/// <summary>Registro Civil</summary>
		public const string RegistroCivil = "RC";
	}

    /// <summary>
    /// Define los tipos de indicador de tarifa del Aportante
    /// </summary>
    public class TipoIndicadorTarifa
    {
        /// <summary>Tarifa Normal</summary>
        public const string TarifaNormal = "";

        /// <summary>Actividades de alto riesgo Decreto 2090 de 2003 -Tarifa Especial Pensiones</summary>
        public const int ActividadesAltoRiesgo = 1;

        /// <summary>Senadores (Ley 4 de 1992)</summary>
        public const int Senadores = 2;

        /// <summary>CTI (Ley 4 de 1993)</summary>
        public const int CTI = 3;

        /// <summary>Aviadores (Art. 93 Ley 812 de 2003)</summary>
        public const int Aviadores = 4;
    }

    /// <summary>
    /// Define los tipos de planilla
    /// </summary>
    public class TipoPlanilla
    {
        /// <summary>E Empleados</summary>
        public const string Empleados = "E";

        /// <summary>Y Independientes empresa</summary>
        public const string IndependientesEmpresas = "Y";

        /// <summary>A  Cotizantes con novedades de ingreso</summary>
        public const string CotizantesNovedadIngre = "A";

        /// <summary>I Independientes</summary>
        public const string Independientes = "I";

        /// <summary>S Empleados servicio doméstico</summary>
        public const string EmpleadosServicioDomest = "S";

        /// <summary>M Mora períodos inexactos</summary>
        public const string Mora = "M";

        /// <summary>N Correcciones</summary>
        public const string Correciones = "N";

        /// <summary>H Madres sustitutas</summary>
        public const string MadresSustitutas = "H";

        /// <summary>T Empleados entidad beneficiaria de participaciones</summary>
        public const string EmpleadosEntidadBeneficiariaParticipaciones = "T";

        /// <summary>F Pago aporte patronal vía planilla ent. bene. d participación</summary>
        public const string PagoAportePatronalFaltante = "F";

        /// <summary>J Pago seguridad social de pensión del empleador</summary>
        public const string PagoSeguridadSocial = "J";

        /// <summary>X Pago a la empresa liquidada</summary>
        public const string PagoEmpresaLiquidada = "X";

        /// <summary>U Uso solo UGPP Pago por Terceros Cálculo Actuarial PAGO VOUCHER</summary>
        public const string UsoUGPPPagoPorTerceros = "U";

        /// <summary>K Planilla estudiantes</summary>
        public const string PlanillaEstudiantes = "K";
    }
}
