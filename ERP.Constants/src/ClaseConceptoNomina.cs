#pragma warning disable RCS1191, RCS1142
namespace ERP.Constants {
	/// <summary>
	/// Sealed and holding only static members, so nothing here depends on an instance and all state
	/// comes from the static initialization below.
	/// </summary>
	public sealed class ClaseConceptoNomina {
		/// <summary>
		/// Created by its own initializer before the static constructor body runs, so the Add calls
		/// there always find a non-null collection.
		/// </summary>
		static readonly CodNomCollec _ColeccionClases = new CodNomCollec();
		/// <summary>
		/// Each CodNom receives a short code first and a description second. The codes declared in
		/// this class are all distinct and run from two characters, as here, up to six, as in
		/// DVVINS, so a code string identifies at most one of these entries.
		/// </summary>
		static readonly CodNom _AuxilioDeTransporte = new CodNom("AT", "Auxilio transporte/Ayuda movilización");
		static readonly CodNom _BienestarFamiliar = new CodNom("BF", "Bienestar Familiar");
		static readonly CodNom _FactorPrestacional = new CodNom("FA", "Factor prestacional");
		static readonly CodNom _BonificacionesSalariales = new CodNom("BS", "Bonificaciones en VALOR Salariales");
		static readonly CodNom _BonificacionesEnHoras = new CodNom("BH", "Bonificaciones en HORAS");
		static readonly CodNom _CajaCompensacion = new CodNom("CC", "Caja de compensación");
		/// <summary>
		/// CE is the accrued cesantías entry, while CL and CA further down hold the liquidated and
		/// prior-year consolidated amounts. The constructor files CE in its first block and CL and
		/// CA under the definitive classes.
		/// </summary>
		static readonly CodNom _CesantiasCausadas = new CodNom("CE", "Cesantias causadas");
		static readonly CodNom _ESAP = new CodNom("ES", "ESAP");
		static readonly CodNom _MinEducacion = new CodNom("ME", "Ministerio de Educación Nacional");
		static readonly CodNom _HorasExtra = new CodNom("HE", "Horas extra/tiempo suplementario");
		static readonly CodNom _InteresesCesantiasCausados = new CodNom("IC", "Intereses cesantias causados");
		/// <summary>
		/// Disability concepts come in a general variant GG, in variants split by payer (GE and RX
		/// for the company, GS and RS for the entity named in the description), and in the two
		/// extension codes GP and GX. The constructor registers all seven in two adjacent blocks.
		/// </summary>
		static readonly CodNom _IncapacidadEnfermedadGeneralEmpresa = new CodNom("GE", "Incapacidad enfermedad general empresa");
		static readonly CodNom _IncapacidadEnfermedadGeneralEPS = new CodNom("GS", "Incapacidad enfermedad general EPS");
		static readonly CodNom _IncapacidadEnfermedadGeneral = new CodNom("GG", "Incapacidad enfermedad general");
		static readonly CodNom _ProrrogaIncapacidadEnfermedadGeneralEmpresa = new CodNom("GP", "Prórroga Incapacidad enfermedad general Empresa");
		static readonly CodNom _ProrrogaIncapacidadEnfermedadGeneralEPS = new CodNom("GX", "Prórroga Incapacidad enfermedad general EPS");
		static readonly CodNom _LicenciaMaternidadPaternidad = new CodNom("LM", "Licencia de maternidad paternidad");
		static readonly CodNom _IncapacidadEnfermedadProfesionalEmpresa = new CodNom("RX", "Incapacidad enfermedad profesional Empresa");
		static readonly CodNom _IncapacidadEnfermedadProfesionalARP = new CodNom("RS", "Incapacidad enfermedad profesional ARP");
		static readonly CodNom _LicenciaSuspensionOComisionNoRemunerada = new CodNom("LN", "Licencia, Suspensión o Comisión NO Remunerada");
		static readonly CodNom _LicenciaOComisionRemunerada = new CodNom("CR", "Licencia, Suspensión o Comisión Remunerada");
		static readonly CodNom _OtrosNOOriginadosRelacionLaboral = new CodNom("OT", "Otros, No originados en la relación laboral");
		/// <summary>
		/// Several income concepts have a matching retention concept declared right after them:
		/// OT/RO, AR/RA, HO/RH, IF/RI, EA/RJ and LO/RL. The constructor adds each pair back to
		/// back, except that RE is placed between AR and RA.
		/// </summary>
		static readonly CodNom _RetencionOtrosNOOriginadosRelacionLaboral = new CodNom("RO", "Retencion otros no originados relación laboral");
		static readonly CodNom _PensionEmpleador = new CodNom("PE", "Pensión Empleador");
		static readonly CodNom _PensionTrabajador = new CodNom("PT", "Pensión trabajador");
		static readonly CodNom _Prestamos = new CodNom("PL", "Préstamos a empleados");
		/// <summary>
		/// PL, PLDC and PLNS are three distinct code strings that merely share a leading PL. PLDC
		/// is the loan variant whose description mentions automatic deduction by installments, and
		/// it is added right after PL.
		/// </summary>
		static readonly CodNom _PrestamosPorCuotas = new CodNom("PLDC", "Préstamos a empleados para descontar por cuotas automáticamente");
		static readonly CodNom _RiesgosProfesionales = new CodNom("RP", "Riesgos profesionales");
		static readonly CodNom _Salario = new CodNom("SA", "Salario");
		static readonly CodNom _SaludEmpleador = new CodNom("SE", "Salud Empleador");
		static readonly CodNom _SENA = new CodNom("SN", "SENA");
		static readonly CodNom _SaludTrabajador = new CodNom("ST", "Salud Trabajador");
		static readonly CodNom _VacacionesCausadas = new CodNom("VA", "Vacaciones causadas");
		static readonly CodNom _FondoSolidaridadPensional = new CodNom("FS", "Fondo de solidaridad pensional AFP");
		static readonly CodNom _Comisiones = new CodNom("CO", "Comisiones");
		/// <summary>
		/// PA (salarial), PLNS (non-salarial) and PR (accrued) are three separate prima entries.
		/// The constructor places PR in its first block, PA among the definitive classes and PLNS
		/// next to the viáticos, far apart from one another.
		/// </summary>
		static readonly CodNom _PrimaLiquidada = new CodNom("PA", "Prima liquidada salarial");
		static readonly CodNom _PrimaLiquidadaNoSalarial = new CodNom("PLNS", "Prima liquidada No salarial");
		static readonly CodNom _PrimaCausada = new CodNom("PR", "Prima causada");
		static readonly CodNom _InteresesCesantiasLiquidados = new CodNom("IL", "Intereses a las cesantías liquidados");
		static readonly CodNom _InteresesCesantiasConsolidadosAnosAnteriores = new CodNom("IA", "Intereses a las cesantías consolidados años anteriores");
		/// <summary>
		/// VL, VP, VD and VS are four separate vacation entries. They are registered consecutively
		/// in the definitive block, right after PA.
		/// </summary>
		static readonly CodNom _VacacionesLiquidadas = new CodNom("VL", "Vacaciones disfrutadas");
		static readonly CodNom _VacacionesLiquidadasFactorPrestacional = new CodNom("VP", "Vacaciones liquidadas factor prestacional");
		static readonly CodNom _VacacionesLiquidadasPagadasEnDinero = new CodNom("VD", "Vacaciones liquidadas pagadas en dinero");
		static readonly CodNom _VacacionesLiquidadasSaldoInicial = new CodNom("VS", "Vacaciones liquidadas saldo inicial");
		static readonly CodNom _CesantiasLiquidadas = new CodNom("CL", "Cesantías liquidadas");
		static readonly CodNom _CesantiasConsolidadasAnosAnteriores = new CodNom("CA", "Cesantías consolidadas años anteriores");
		static readonly CodNom _HorasLaboradas = new CodNom("HL", "Horas laboradas");
		static readonly CodNom _Embargos = new CodNom("EM", "Embargos");
		static readonly CodNom _Seguros = new CodNom("SG", "Seguros");
		static readonly CodNom _RetencionEnLaFuenteSalariosYOtrosLaborales = new CodNom("RE", "Retencion en La Fuente por salarios y demás pagos laborales(Originados en relación laboral)");
		static readonly CodNom _Fletes = new CodNom("FL", "Fletes");
		/// <summary>
		/// AN and DDAN form a pair: AN is described as the earning that pays a payroll advance, and
		/// DDAN as the deduction for that advance. AN is registered among the miscellaneous items,
		/// while DDAN goes into the constructor's first block.
		/// </summary>
		static readonly CodNom _PagoDeAnticipoDeNominaAlTrabajador = new CodNom("AN", "Devengo pago anticipos a trabajadores");
		/// <summary>
		/// DVANR is described as the earning used as the base for concepts during unpaid absences.
		/// The constructor registers it right after the licence codes LM, LN and CR.
		/// </summary>
		static readonly CodNom _DevengoBaseCalculoAusenciasNoRemuneradas = new CodNom("DVANR", "Devengo base para cálculo de conceptos en ausencias no remuneradas");
		static readonly CodNom _AporteVoluntarioNOFondosDePensiones = new CodNom("AV", "Aportes voluntarios diferentes a fondos de pensiones");
		static readonly CodNom _GastosRepresentacion = new CodNom("GR", "Gastos de representación");
		static readonly CodNom _PensionJubilacionVejezInvalidez = new CodNom("PJ", "Pensiones de jubilación vejez o invalidez");
		static readonly CodNom _OtrosIngresosOriginadosRelacionLaboral = new CodNom("OL", "Otros Ingresos Originados en la Relacion Laboral");
		static readonly CodNom _Arrendamientos = new CodNom("AR", "Arrendamientos");
		static readonly CodNom _RetencionArrendamientos = new CodNom("RA", "Retención en Arrendamientos");
		static readonly CodNom _HonorariosComisionesYServicios = new CodNom("HO", "Honorarios comisiones y servicios");
		static readonly CodNom _RetencionHonorariosComisionesYServicios = new CodNom("RH", "Retención honorarios comisiones y servicios");
		static readonly CodNom _InteresesYRendimientosFinancieros = new CodNom("IF", "Intereses y rendimientos financieros");
		static readonly CodNom _RetencionInteresesYRendimientosFinancieros = new CodNom("RI", "Retención Intereses y rendimientos financieros");
		static readonly CodNom _EnajenacionActivosFijos = new CodNom("EA", "Enajenacion activos fijos");
		static readonly CodNom _RetencionEnajenacionActivosFijos = new CodNom("RJ", "Enajenacion activos fijos");
		static readonly CodNom _LoteriasRifasApuestasSimilares = new CodNom("LO", "Loterias Rifas Apuestas y similares");
		static readonly CodNom _RetencionLoteriasRifasApuestasSimilares = new CodNom("RL", "Retención loterias Rifas Apuestas y similares");
		static readonly CodNom _AportesVoluntariosAFondosAFC = new CodNom("AF", "Aportes voluntarios para el fomento de la construcción AFC");
		/// <summary>
		/// The eight benefit entries BE through BO are all registered in the block that also holds
		/// AF, FA and AP. Their order there differs from the order declared here: BC comes before
		/// BB, and BO before BV.
		/// </summary>
		static readonly CodNom _BeneficioSeguroVidaNOSalarial = new CodNom("BE", "BENEFICIO Protección Seguro de vida No salarial BE");
		static readonly CodNom _BeneficioIncapacidadTransitoriaNOSalarial = new CodNom("BI", "BENEFICIO Protección Incapacidad Transitoria No salarial BI");
		static readonly CodNom _BeneficioPensionVoluntariaEmpresaNOSalarial = new CodNom("BM", "BENEFICIO Pensión voluntaria empresa No salarial BP");
		static readonly CodNom _BeneficioPensionVoluntariaEmpleadoNOSalarial = new CodNom("BP", "BENEFICIO Pensión voluntaria empleado No salarial BP");
		static readonly CodNom _BeneficioBonoNOSalarial = new CodNom("BB", "BENEFICIO Bono No salarial BB");
		static readonly CodNom _BeneficioEducativoNOSalarial = new CodNom("BC", "BENEFICIO Educativo No salarial BC");
		static readonly CodNom _BeneficioFinanciacionViviendaAFCNOSalarial = new CodNom("BV", "BENEFICIO Financiación vivienda AFC No salarial BV");
		static readonly CodNom _BeneficioFinanciacionVehiculoAFCNOSalarial = new CodNom("BO", "BENEFICIO Financiación vehículo No salarial BO");
		/// <summary>
		/// EX is the only field in this class that the static constructor never adds to Coleccion.
		/// It is reachable solely through the ExcesoSalarioBasico property and will not appear
		/// among the collection's entries.
		/// </summary>
		static readonly CodNom _ExcesoSalarioBasico = new CodNom("EX", "Exceso salario básico");
		static readonly CodNom _AportesVoluntariosAFondosDePensiones = new CodNom("AP", "Aportes voluntarios a fondos de pensiones");
		/// <summary>
		/// Most codes from VM to RT describe changes in status or affiliation, such as salary
		/// variations, transfers, suspensions, entry and exit. The constructor registers them
		/// together in one block, with CI inserted between VM and VT. IM sits among them here but
		/// is registered in the constructor's first block instead.
		/// </summary>
		static readonly CodNom _VariacionPermanenteDeSalario = new CodNom("VM", "Variación permanente de salario");
		static readonly CodNom _VariacionTransitoriaDeSalario = new CodNom("VT", "Variación transitoria de salario");
		static readonly CodNom _VariacionCentroDeTrabajo = new CodNom("VC", "Variación centro de trabajo");
		static readonly CodNom _TrasladoDesdeOtraEPS = new CodNom("TE", "Traslado desde otra EPS");
		static readonly CodNom _TrasladoAOtraEPS = new CodNom("TA", "Traslado a otra EPS");
		static readonly CodNom _TrasladoDesdeOtraAFP = new CodNom("TF", "Traslado desde otra AFP");
		static readonly CodNom _TrasladoAOtraAFP = new CodNom("TP", "Traslado a otra AFP");
		static readonly CodNom _SuspensionTemporalContratoTrabajo = new CodNom("SC", "Suspención temporal del contrato de trabajo");
		static readonly CodNom _IncapacidadNoRemunerada = new CodNom("IN", "Incapacidad no remunerada");
		static readonly CodNom _ComisionDeServicios = new CodNom("CS", "Comision de servicios");
		static readonly CodNom _InicioResidenciaEnElExterior = new CodNom("IR", "Inicio residencia en el exterior");
		static readonly CodNom _TiempoParcial = new CodNom("TL", "Tiempo parcial");
		static readonly CodNom _VariacionIBCParafiscales = new CodNom("VF", "Variacion IBC parafiscales");
		static readonly CodNom _Correcciones = new CodNom("CI", "Correcciones realizadas");
		static readonly CodNom _VariacionHorasLaboradas = new CodNom("VH", "Variación horas laboradas");
		static readonly CodNom _Indemnizacion = new CodNom("IM", "Indemnización");
		static readonly CodNom _Ingreso = new CodNom("IG", "Ingreso");
		static readonly CodNom _Retiro = new CodNom("RT", "Retiro");
		static readonly CodNom _AporteVoluntario = new CodNom("AO", "Aporte voluntario");
		/// <summary>
		/// From here the codes get longer and mostly start with DV, whose descriptions are earnings
		/// such as viáticos, bonos and auxilios, while the later DD codes carry deductions. DVPTER
		/// and DDPTER show the pairing: same suffix, two prefixes. The DV prefix also appears
		/// earlier on DVANR.
		/// </summary>
		static readonly CodNom _ViaticosSalario = new CodNom("DVVIS", "Viáticos de caracter salarial");
		static readonly CodNom _ViaticosNoSalario = new CodNom("DVVINS", "Viáticos de caracter No salarial");
		static readonly CodNom _IncapacidadLaboral = new CodNom("DVINCL", "Incapacidad laboral");
		static readonly CodNom _BonificacionesNoSalariales = new CodNom("DVBNS", "Bonificaciones No Salariales");
		static readonly CodNom _AuxilioSalarial = new CodNom("DVAS", "Auxilio salarial");
		static readonly CodNom _AuxilioNoSalarial = new CodNom("DVANS", "Auxilio No salarial");
		static readonly CodNom _HuelgasLegales = new CodNom("DVHUEL", "Huegas legales");
		static readonly CodNom _CompensacionOrdinaria = new CodNom("DVCOPO", "Compensación ordinaria");
		static readonly CodNom _CompensacionExtraOrdinaria = new CodNom("DVCOPE", "Compensación extraordinaria");
		static readonly CodNom _BonoAlimentacionSalarial = new CodNom("DVBOAS", "Bono de alimentación salarial");
		static readonly CodNom _BonoAlimentacionNoSalarial = new CodNom("DVBANS", "Bono de alimentación No salarial");
		static readonly CodNom _BonoSalarial = new CodNom("DVBOS", "Bono salarial");
		static readonly CodNom _Dotacion = new CodNom("DVDOT", "Dotación");
		static readonly CodNom _ApoyoSostenimientoNoSalarial = new CodNom("DVASNS", "Apoyo sostenimiento no salarial");
		static readonly CodNom _TeleTrabajo = new CodNom("DVTELT", "Tele trabajo");
		static readonly CodNom _BonoDeRetiro = new CodNom("DVBOR", "Bono de retiro");
		static readonly CodNom _ReintegroAlTrabajador = new CodNom("DVREIN", "Reintegro al trbajador");
		static readonly CodNom _FondoSubsistenciaSolidaridadPensionalTrabajador = new CodNom("DVFSSP", "Fondo de Subsistencia por parte del trabajador");
		/// <summary>
		/// DD entries are described as deductions: union, sanctions, third-party payments,
		/// cooperative, complementary health plan and libranzas. They are registered together near
		/// the end of the constructor, except DDAN, which goes into the first block.
		/// </summary>
		static readonly CodNom _Sindicato = new CodNom("DDSIND", "Sindicato");
		static readonly CodNom _SancionPublica = new CodNom("DDSPUB", "Sanción pública");
		static readonly CodNom _SancionPrivada = new CodNom("DDSPR", "Sanción privada");
		static readonly CodNom _PagosATerceros = new CodNom("DDPTER", "Deducciones en cabeza del Trabjador que se pagan a un proveedor o tercero");
		static readonly CodNom _PagosDeTerceros = new CodNom("DVPTER", "Devengo en cabeza del Trabjador que se reciben de un proveedor o tercero");
		static readonly CodNom _DescuentoPorDeAnticipoDeNominaAlTrabajador = new CodNom("DDAN", "Deducción por anticipo de nómina hecho a trabajadores");
		static readonly CodNom _OtrasDeducciones = new CodNom("DDOT", "Otras deducciones");
		static readonly CodNom _DeduccionCooperativa = new CodNom("DDCCOP", "Deducción cooperativa");
		static readonly CodNom _DeduccionPlanComplementarioSalud = new CodNom("DDPCS", "Deducción plan complementario de salud");
		static readonly CodNom _DeduccionReintegroDelTrabajador = new CodNom("DDREIN", "Deducción reintegro realizado al trbajador");
		static readonly CodNom _Libranzas = new CodNom("DDPLIB", "Libranzas");
		/// <summary>
		/// REDOND is described as the amount that adjusts the rounding of the document's total
		/// value, and it is registered by itself just before the informative entries.
		/// </summary>
		static readonly CodNom _RedondeoDelDocumento = new CodNom("REDOND", "Valor para ajustar redondeo del valor total del documento");
		/// <summary>
		/// NOTA is described as informative text only, so an entry of this class carries a note to
		/// the employee rather than a payroll amount.
		/// </summary>
		static readonly CodNom _Nota = new CodNom("NOTA", "Nota al empleado. Esta clase de concepto sólo es texto de caracter informativo");
		/// <summary>
		/// DSUE and DPUE use their codes unchanged as field and property names. Their descriptions
		/// are a health and a pension difference on vacations on the employer side.
		/// </summary>
		static readonly CodNom _DSUE = new CodNom("DSUE", "Diferencia salud vacaciones UGPP empleador");
		static readonly CodNom _DPUE = new CodNom("DPUE", "Diferencia pensión vacaciones UGPP empleador");
		/// <summary>
		/// CLPDE is declared last, but the constructor adds it at the end of the definitive-classes
		/// block, beside the other cesantías and vacation liquidations, not at the end of the
		/// collection.
		/// </summary>
		static readonly CodNom _CesantiasLiquidadasPagadasEfectivamenteAlEmpleado = new CodNom("CLPDE", "Cesantías liquidadas pagadas efectivamente al empleado");

		/// <summary>
		/// Runs once, on the first access to any static member of the class, and only after every
		/// static field initializer above has assigned its CodNom; that order is what lets these
		/// Add calls read the properties without meeting null. The calls go through the public
		/// properties, which return the same objects as the fields. A new concept needs a field, a
		/// property and an Add call here; without the Add it exists but is absent from Coleccion.
		/// </summary>
		static ClaseConceptoNomina() {
			// The first block mixes the accrued items CE, IC, PR and VA with IM, the two DV
			// auxilios, DDAN and DVPTER.
			Coleccion.Add(CesantiasCausadas);
			Coleccion.Add(InteresesCesantiasCausados);
			Coleccion.Add(PrimaCausada);
			Coleccion.Add(VacacionesCausadas);
			Coleccion.Add(Indemnizacion);
			Coleccion.Add(AuxilioSalarial);
			Coleccion.Add(AuxilioNoSalarial);
			Coleccion.Add(DescuentoPorDeAnticipoDeNominaAlTrabajador);
			Coleccion.Add(PagosDeTerceros);

			//clases definitivas
			Coleccion.Add(CesantiasLiquidadas);
			Coleccion.Add(CesantiasConsolidadasAnosAnteriores);
			Coleccion.Add(InteresesCesantiasLiquidados);
			Coleccion.Add(InteresesCesantiasConsolidadosAnosAnteriores);
			Coleccion.Add(PrimaLiquidada);
			Coleccion.Add(VacacionesLiquidadas);
			Coleccion.Add(VacacionesLiquidadasFactorPrestacional);
			Coleccion.Add(VacacionesLiquidadasPagadasEnDinero);
			Coleccion.Add(VacacionesLiquidadasSaldoInicial);
			Coleccion.Add(CesantiasLiquidadasPagadasEfectivamenteAlEmpleado);

			// Health and pension entries for employer and worker, followed by RP, CC, BF, SN, ES
			// and ME, all added as one contiguous block.
			Coleccion.Add(SaludEmpleador);
			Coleccion.Add(SaludTrabajador);
			Coleccion.Add(PensionEmpleador);
			Coleccion.Add(PensionTrabajador);
			Coleccion.Add(RiesgosProfesionales);
			Coleccion.Add(CajaCompensacion);
			Coleccion.Add(BienestarFamiliar);
			Coleccion.Add(SENA);
			Coleccion.Add(ESAP);
			Coleccion.Add(MinEducacion);

			// Base earnings SA, AT, HE, CO, BS and BH, added in that order.
			Coleccion.Add(Salario);
			Coleccion.Add(AuxilioDeTransporte);
			Coleccion.Add(HorasExtra);
			Coleccion.Add(Comisiones);
			Coleccion.Add(BonificacionesSalariales);
			Coleccion.Add(BonificacionesEnHoras);

			// GG is added before its company and EPS variants, followed by the two
			// professional-disease variants RX and RS.
			Coleccion.Add(IncapacidadEnfermedadGeneral);
			Coleccion.Add(IncapacidadEnfermedadGeneralEmpresa);
			Coleccion.Add(IncapacidadEnfermedadGeneralEPS);
			Coleccion.Add(IncapacidadEnfermedadProfesionalEmpresa);
			Coleccion.Add(IncapacidadEnfermedadProfesionalARP);

			Coleccion.Add(ProrrogaIncapacidadEnfermedadGeneralEmpresa);
			Coleccion.Add(ProrrogaIncapacidadEnfermedadGeneralEPS);

			Coleccion.Add(LicenciaMaternidadPaternidad);
			Coleccion.Add(LicenciaSuspensionOComisionNoRemunerada);
			Coleccion.Add(LicenciaOComisionRemunerada);
			Coleccion.Add(DevengoBaseCalculoAusenciasNoRemuneradas);
			Coleccion.Add(AporteVoluntarioNOFondosDePensiones);

			// PL and PLDC are added together, and FS follows on its own.
			Coleccion.Add(Prestamos);
			Coleccion.Add(PrestamosPorCuotas);

			Coleccion.Add(FondoSolidaridadPensional);

			Coleccion.Add(HorasLaboradas);
			Coleccion.Add(Embargos);
			Coleccion.Add(Seguros);
			Coleccion.Add(Fletes);
			Coleccion.Add(PagoDeAnticipoDeNominaAlTrabajador);

			Coleccion.Add(OtrosNOOriginadosRelacionLaboral);
			Coleccion.Add(RetencionOtrosNOOriginadosRelacionLaboral);

			Coleccion.Add(GastosRepresentacion);
			Coleccion.Add(PensionJubilacionVejezInvalidez);
			Coleccion.Add(OtrosIngresosOriginadosRelacionLaboral);

			Coleccion.Add(Arrendamientos);
			// RE is added here, between AR and its retention RA, instead of beside a single income
			// concept.
			Coleccion.Add(RetencionEnLaFuenteSalariosYOtrosLaborales);
			Coleccion.Add(RetencionArrendamientos);

			Coleccion.Add(HonorariosComisionesYServicios);
			Coleccion.Add(RetencionHonorariosComisionesYServicios);

			Coleccion.Add(InteresesYRendimientosFinancieros);
			Coleccion.Add(RetencionInteresesYRendimientosFinancieros);

			Coleccion.Add(EnajenacionActivosFijos);
			Coleccion.Add(RetencionEnajenacionActivosFijos);

			Coleccion.Add(LoteriasRifasApuestasSimilares);
			Coleccion.Add(RetencionLoteriasRifasApuestasSimilares);

			// AF and FA open the benefit block, and AP closes it after the eight BENEFICIO
			// entries.
			Coleccion.Add(AportesVoluntariosAFondosAFC);
			Coleccion.Add(FactorPrestacional);
			Coleccion.Add(BeneficioSeguroVidaNOSalarial);
			Coleccion.Add(BeneficioIncapacidadTransitoriaNOSalarial);
			Coleccion.Add(BeneficioPensionVoluntariaEmpresaNOSalarial);
			Coleccion.Add(BeneficioPensionVoluntariaEmpleadoNOSalarial);
			Coleccion.Add(BeneficioEducativoNOSalarial);
			Coleccion.Add(BeneficioBonoNOSalarial);
			Coleccion.Add(BeneficioFinanciacionVehiculoAFCNOSalarial);
			Coleccion.Add(BeneficioFinanciacionViviendaAFCNOSalarial);
			Coleccion.Add(AportesVoluntariosAFondosDePensiones);

			// Status-change block from IG to VH; DVVIS, DVVINS and PLNS close it, which puts PLNS
			// far from PA in the definitive group.
			Coleccion.Add(Ingreso);
			Coleccion.Add(Retiro);
			Coleccion.Add(TrasladoDesdeOtraEPS);
			Coleccion.Add(TrasladoAOtraEPS);
			Coleccion.Add(TrasladoDesdeOtraAFP);
			Coleccion.Add(TrasladoAOtraAFP);
			Coleccion.Add(VariacionPermanenteDeSalario);
			Coleccion.Add(Correcciones);
			Coleccion.Add(VariacionTransitoriaDeSalario);
			Coleccion.Add(SuspensionTemporalContratoTrabajo);
			Coleccion.Add(AporteVoluntario);
			Coleccion.Add(VariacionCentroDeTrabajo);
			Coleccion.Add(IncapacidadNoRemunerada);
			Coleccion.Add(ComisionDeServicios);
			Coleccion.Add(InicioResidenciaEnElExterior);
			Coleccion.Add(TiempoParcial);
			Coleccion.Add(VariacionIBCParafiscales);
			Coleccion.Add(VariacionHorasLaboradas);
			Coleccion.Add(ViaticosSalario);
			Coleccion.Add(ViaticosNoSalario);
			Coleccion.Add(PrimaLiquidadaNoSalarial);

			// DV earnings block, in an order close to but not the same as the declarations: DVBOS
			// comes before the two food bonuses, and DVAS and DVANS are missing here because they
			// were added in the first block.
			Coleccion.Add(IncapacidadLaboral);
			Coleccion.Add(BonificacionesNoSalariales);
			Coleccion.Add(HuelgasLegales);
			Coleccion.Add(CompensacionOrdinaria);
			Coleccion.Add(CompensacionExtraOrdinaria);
			Coleccion.Add(BonoSalarial);
			Coleccion.Add(BonoAlimentacionSalarial);
			Coleccion.Add(BonoAlimentacionNoSalarial);
			Coleccion.Add(Dotacion);
			Coleccion.Add(ApoyoSostenimientoNoSalarial);
			Coleccion.Add(TeleTrabajo);
			Coleccion.Add(BonoDeRetiro);
			Coleccion.Add(ReintegroAlTrabajador);
			Coleccion.Add(FondoSubsistenciaSolidaridadPensionalTrabajador);

			// DD deductions; DDPLIB follows on its own, then REDOND and the informative entries
			// close the collection.
			Coleccion.Add(Sindicato);
			Coleccion.Add(SancionPublica);
			Coleccion.Add(SancionPrivada);
			Coleccion.Add(PagosATerceros);
			Coleccion.Add(OtrasDeducciones);
			Coleccion.Add(DeduccionCooperativa);
			Coleccion.Add(DeduccionPlanComplementarioSalud);
			Coleccion.Add(DeduccionReintegroDelTrabajador);

			Coleccion.Add(Libranzas);

			Coleccion.Add(RedondeoDelDocumento);

			// NOTA, DSUE and DPUE are the last three Add calls.
			Coleccion.Add(Nota);
			Coleccion.Add(DSUE);
			Coleccion.Add(DPUE);
		}
		/// <summary>
		/// Returns the single shared collection filled by the static constructor, not a copy. Every
		/// caller sees the same entries, and any change made through it reaches all of them.
		/// </summary>
		public static CodNomCollec Coleccion { get { return _ColeccionClases; } }

		/// <summary>
		/// Each property returns its backing field unchanged, so repeated reads give the same
		/// CodNom object and the entry cannot be reassigned from outside. A reference comparison
		/// against one of these properties therefore gives the same answer on every call.
		/// </summary>
		public static CodNom AuxilioDeTransporte { get { return _AuxilioDeTransporte; } }
		public static CodNom BienestarFamiliar { get { return _BienestarFamiliar; } }
		public static CodNom FactorPrestacional { get { return _FactorPrestacional; } }
		public static CodNom BonificacionesSalariales { get { return _BonificacionesSalariales; } }
		public static CodNom BonificacionesEnHoras { get { return _BonificacionesEnHoras; } }
		public static CodNom CajaCompensacion { get { return _CajaCompensacion; } }
		public static CodNom CesantiasCausadas { get { return _CesantiasCausadas; } }
		public static CodNom ESAP { get { return _ESAP; } }
		public static CodNom MinEducacion { get { return _MinEducacion; } }
		public static CodNom HorasExtra { get { return _HorasExtra; } }
		public static CodNom InteresesCesantiasCausados { get { return _InteresesCesantiasCausados; } }
		public static CodNom IncapacidadEnfermedadGeneralEmpresa { get { return _IncapacidadEnfermedadGeneralEmpresa; } }
		public static CodNom IncapacidadEnfermedadGeneralEPS { get { return _IncapacidadEnfermedadGeneralEPS; } }
		public static CodNom IncapacidadEnfermedadGeneral { get { return _IncapacidadEnfermedadGeneral; } }
		public static CodNom ProrrogaIncapacidadEnfermedadGeneralEmpresa { get { return _ProrrogaIncapacidadEnfermedadGeneralEmpresa; } }
		public static CodNom ProrrogaIncapacidadEnfermedadGeneralEPS { get { return _ProrrogaIncapacidadEnfermedadGeneralEPS; } }
		public static CodNom LicenciaMaternidadPaternidad { get { return _LicenciaMaternidadPaternidad; } }
		public static CodNom IncapacidadEnfermedadProfesionalEmpresa { get { return _IncapacidadEnfermedadProfesionalEmpresa; } }
		public static CodNom IncapacidadEnfermedadProfesionalARP { get { return _IncapacidadEnfermedadProfesionalARP; } }
		public static CodNom LicenciaSuspensionOComisionNoRemunerada { get { return _LicenciaSuspensionOComisionNoRemunerada; } }
		public static CodNom LicenciaOComisionRemunerada { get { return _LicenciaOComisionRemunerada; } }
		public static CodNom OtrosNOOriginadosRelacionLaboral { get { return _OtrosNOOriginadosRelacionLaboral; } }
		public static CodNom RetencionOtrosNOOriginadosRelacionLaboral { get { return _RetencionOtrosNOOriginadosRelacionLaboral; } }
		public static CodNom PensionEmpleador { get { return _PensionEmpleador; } }
		public static CodNom PensionTrabajador { get { return _PensionTrabajador; } }
		public static CodNom Prestamos { get { return _Prestamos; } }
		public static CodNom PrestamosPorCuotas { get { return _PrestamosPorCuotas; } }
		public static CodNom RiesgosProfesionales { get { return _RiesgosProfesionales; } }
		public static CodNom Salario { get { return _Salario; } }
		public static CodNom SaludEmpleador { get { return _SaludEmpleador; } }
		public static CodNom SENA { get { return _SENA; } }
		public static CodNom SaludTrabajador { get { return _SaludTrabajador; } }
		public static CodNom VacacionesCausadas { get { return _VacacionesCausadas; } }
		public static CodNom FondoSolidaridadPensional { get { return _FondoSolidaridadPensional; } }
		public static CodNom Comisiones { get { return _Comisiones; } }
		public static CodNom PrimaLiquidada { get { return _PrimaLiquidada; } }
		public static CodNom PrimaLiquidadaNoSalarial { get { return _PrimaLiquidadaNoSalarial; } }
		public static CodNom PrimaCausada { get { return _PrimaCausada; } }
		public static CodNom InteresesCesantiasLiquidados { get { return _InteresesCesantiasLiquidados; } }
		public static CodNom InteresesCesantiasConsolidadosAnosAnteriores { get { return _InteresesCesantiasConsolidadosAnosAnteriores; } }
		public static CodNom VacacionesLiquidadas { get { return _VacacionesLiquidadas; } }
		public static CodNom VacacionesLiquidadasFactorPrestacional { get { return _VacacionesLiquidadasFactorPrestacional; } }
		public static CodNom VacacionesLiquidadasPagadasEnDinero { get { return _VacacionesLiquidadasPagadasEnDinero; } }
		public static CodNom VacacionesLiquidadasSaldoInicial { get { return _VacacionesLiquidadasSaldoInicial; } }
		public static CodNom CesantiasLiquidadas { get { return _CesantiasLiquidadas; } }
		public static CodNom CesantiasConsolidadasAnosAnteriores { get { return _CesantiasConsolidadasAnosAnteriores; } }
		public static CodNom HorasLaboradas { get { return _HorasLaboradas; } }
		public static CodNom Embargos { get { return _Embargos; } }
		public static CodNom Seguros { get { return _Seguros; } }
		public static CodNom RetencionEnLaFuenteSalariosYOtrosLaborales { get { return _RetencionEnLaFuenteSalariosYOtrosLaborales; } }
		public static CodNom Fletes { get { return _Fletes; } }
		public static CodNom PagoDeAnticipoDeNominaAlTrabajador { get { return _PagoDeAnticipoDeNominaAlTrabajador; } }
		public static CodNom DevengoBaseCalculoAusenciasNoRemuneradas { get { return _DevengoBaseCalculoAusenciasNoRemuneradas; } }
		public static CodNom AporteVoluntarioNOFondosDePensiones { get { return _AporteVoluntarioNOFondosDePensiones; } }
		public static CodNom GastosRepresentacion { get { return _GastosRepresentacion; } }
		public static CodNom PensionJubilacionVejezInvalidez { get { return _PensionJubilacionVejezInvalidez; } }
		public static CodNom OtrosIngresosOriginadosRelacionLaboral { get { return _OtrosIngresosOriginadosRelacionLaboral; } }
		public static CodNom Arrendamientos { get { return _Arrendamientos; } }
		public static CodNom RetencionArrendamientos { get { return _RetencionArrendamientos; } }
		public static CodNom HonorariosComisionesYServicios { get { return _HonorariosComisionesYServicios; } }
		public static CodNom RetencionHonorariosComisionesYServicios { get { return _RetencionHonorariosComisionesYServicios; } }
		public static CodNom InteresesYRendimientosFinancieros { get { return _InteresesYRendimientosFinancieros; } }
		public static CodNom RetencionInteresesYRendimientosFinancieros { get { return _RetencionInteresesYRendimientosFinancieros; } }
		public static CodNom EnajenacionActivosFijos { get { return _EnajenacionActivosFijos; } }
		public static CodNom RetencionEnajenacionActivosFijos { get { return _RetencionEnajenacionActivosFijos; } }
		public static CodNom LoteriasRifasApuestasSimilares { get { return _LoteriasRifasApuestasSimilares; } }
		public static CodNom RetencionLoteriasRifasApuestasSimilares { get { return _RetencionLoteriasRifasApuestasSimilares; } }
		public static CodNom AportesVoluntariosAFondosAFC { get { return _AportesVoluntariosAFondosAFC; } }
		public static CodNom BeneficioSeguroVidaNOSalarial { get { return _BeneficioSeguroVidaNOSalarial; } }
		public static CodNom BeneficioIncapacidadTransitoriaNOSalarial { get { return _BeneficioIncapacidadTransitoriaNOSalarial; } }
		public static CodNom BeneficioPensionVoluntariaEmpresaNOSalarial { get { return _BeneficioPensionVoluntariaEmpresaNOSalarial; } }
		public static CodNom BeneficioPensionVoluntariaEmpleadoNOSalarial { get { return _BeneficioPensionVoluntariaEmpleadoNOSalarial; } }
		public static CodNom BeneficioBonoNOSalarial { get { return _BeneficioBonoNOSalarial; } }
		public static CodNom BeneficioEducativoNOSalarial { get { return _BeneficioEducativoNOSalarial; } }
		public static CodNom BeneficioFinanciacionViviendaAFCNOSalarial { get { return _BeneficioFinanciacionViviendaAFCNOSalarial; } }
		public static CodNom BeneficioFinanciacionVehiculoAFCNOSalarial { get { return _BeneficioFinanciacionVehiculoAFCNOSalarial; } }
		/// <summary>
		/// Returns the EX entry, which has no place in Coleccion; this property is the only way to
		/// reach it.
		/// </summary>
		public static CodNom ExcesoSalarioBasico { get { return _ExcesoSalarioBasico; } }
		public static CodNom AportesVoluntariosAFondosDePensiones { get { return _AportesVoluntariosAFondosDePensiones; } }
		public static CodNom VariacionPermanenteDeSalario { get { return _VariacionPermanenteDeSalario; } }
		public static CodNom VariacionTransitoriaDeSalario { get { return _VariacionTransitoriaDeSalario; } }
		public static CodNom VariacionCentroDeTrabajo { get { return _VariacionCentroDeTrabajo; } }
		public static CodNom TrasladoDesdeOtraEPS { get { return _TrasladoDesdeOtraEPS; } }
		public static CodNom TrasladoAOtraEPS { get { return _TrasladoAOtraEPS; } }
		public static CodNom TrasladoDesdeOtraAFP { get { return _TrasladoDesdeOtraAFP; } }
		public static CodNom TrasladoAOtraAFP { get { return _TrasladoAOtraAFP; } }
		public static CodNom SuspensionTemporalContratoTrabajo { get { return _SuspensionTemporalContratoTrabajo; } }
		public static CodNom IncapacidadNoRemunerada { get { return _IncapacidadNoRemunerada; } }
		public static CodNom ComisionDeServicios { get { return _ComisionDeServicios; } }
		public static CodNom InicioResidenciaEnElExterior { get { return _InicioResidenciaEnElExterior; } }
		public static CodNom TiempoParcial { get { return _TiempoParcial; } }
		public static CodNom VariacionIBCParafiscales { get { return _VariacionIBCParafiscales; } }
		public static CodNom Correcciones { get { return _Correcciones; } }
		public static CodNom VariacionHorasLaboradas { get { return _VariacionHorasLaboradas; } }
		public static CodNom Indemnizacion { get { return _Indemnizacion; } }
		public static CodNom Ingreso { get { return _Ingreso; } }
		public static CodNom Retiro { get { return _Retiro; } }
		public static CodNom AporteVoluntario { get { return _AporteVoluntario; } }
		public static CodNom ViaticosSalario { get { return _ViaticosSalario; } }
		public static CodNom ViaticosNoSalario { get { return _ViaticosNoSalario; } }
		public static CodNom IncapacidadLaboral { get { return _IncapacidadLaboral; } }
		public static CodNom BonificacionesNoSalariales { get { return _BonificacionesNoSalariales; } }
		public static CodNom AuxilioSalarial { get { return _AuxilioSalarial; } }
		public static CodNom AuxilioNoSalarial { get { return _AuxilioNoSalarial; } }
		public static CodNom HuelgasLegales { get { return _HuelgasLegales; } }
		public static CodNom CompensacionOrdinaria { get { return _CompensacionOrdinaria; } }
		public static CodNom CompensacionExtraOrdinaria { get { return _CompensacionExtraOrdinaria; } }
		public static CodNom BonoAlimentacionSalarial { get { return _BonoAlimentacionSalarial; } }
		public static CodNom BonoAlimentacionNoSalarial { get { return _BonoAlimentacionNoSalarial; } }
		public static CodNom BonoSalarial { get { return _BonoSalarial; } }
		public static CodNom Dotacion { get { return _Dotacion; } }
		public static CodNom ApoyoSostenimientoNoSalarial { get { return _ApoyoSostenimientoNoSalarial; } }
		public static CodNom TeleTrabajo { get { return _TeleTrabajo; } }
		public static CodNom BonoDeRetiro { get { return _BonoDeRetiro; } }
		public static CodNom ReintegroAlTrabajador { get { return _ReintegroAlTrabajador; } }
		public static CodNom FondoSubsistenciaSolidaridadPensionalTrabajador { get { return _FondoSubsistenciaSolidaridadPensionalTrabajador; } }
		public static CodNom Sindicato { get { return _Sindicato; } }
		public static CodNom SancionPublica { get { return _SancionPublica; } }
		public static CodNom SancionPrivada { get { return _SancionPrivada; } }
		public static CodNom PagosATerceros { get { return _PagosATerceros; } }
		public static CodNom PagosDeTerceros { get { return _PagosDeTerceros; } }
		public static CodNom DescuentoPorDeAnticipoDeNominaAlTrabajador { get { return _DescuentoPorDeAnticipoDeNominaAlTrabajador; } }
		public static CodNom OtrasDeducciones { get { return _OtrasDeducciones; } }
		public static CodNom DeduccionCooperativa { get { return _DeduccionCooperativa; } }
		public static CodNom DeduccionPlanComplementarioSalud { get { return _DeduccionPlanComplementarioSalud; } }
		public static CodNom DeduccionReintegroDelTrabajador { get { return _DeduccionReintegroDelTrabajador; } }
		public static CodNom Libranzas { get { return _Libranzas; } }
		public static CodNom RedondeoDelDocumento { get { return _RedondeoDelDocumento; } }
		public static CodNom Nota { get { return _Nota; } }
		public static CodNom DSUE { get { return _DSUE; } }
		public static CodNom DPUE { get { return _DPUE; } }
		/// <summary>
		/// Returns the CLPDE entry, which the constructor registered at the end of the
		/// definitive-classes block even though it is declared last.
		/// </summary>
		public static CodNom CesantiasLiquidadasPagadasEfectivamenteAlEmpleado { get { return _CesantiasLiquidadasPagadasEfectivamenteAlEmpleado; } }
	}
}
#pragma warning restore RCS1191, RCS1142
