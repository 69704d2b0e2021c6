/*
 * Defines fixed lookup tables of payroll and personnel codes as static members of eight classes.
 * In each class, a static constructor creates one CodNom entry per value from a short code and a
 * description, stores it in a private static field, and adds entries to a CodNomCollec; callers
 * get that collection through Coleccion and single entries through read-only static properties.
 * The runtime runs each static constructor once, before the first access to any static member of
 * its class, so every property returns the same instances for the life of the process. The classes
 * share no state, and a code is unique only within its own class: "A" is Activo in EstadoContrato
 * and Anual in PeriocidadNominax.
 */
namespace ERP.Constants;

/// <summary>
/// Classifies where a concept applies, with three one-letter codes: N for Nómina, C for Contrato
/// and G for General.
/// </summary>
public sealed class ClaseNomiAplicaConcepto
{
    private static CodNomCollec _Coleccion;
    private static CodNom _Nomina;
    private static CodNom _Contrato;
    private static CodNom _General;
    /// <summary>
    /// The order of steps matters. The collection and every entry must be assigned before the Add
    /// calls run. Each Add reads an entry through its property, so moving an Add above its CodNom
    /// assignment would pass null instead of the entry.
    /// </summary>
    static ClaseNomiAplicaConcepto()
    {
        // Created first because every Add below goes through Coleccion, which returns this field;
        // an unassigned field would make the first Add throw a NullReferenceException.
        _Coleccion = new CodNomCollec();
        _Nomina = new CodNom("N", "Nómina");
        _Contrato = new CodNom("C", "Contrato");
        _General = new CodNom("G", "General");
        // The collection gets the same CodNom objects that the static properties return, so an
        // entry found by searching Coleccion is the same instance as Nomina, Contrato or General.
        Coleccion.Add(Nomina);
        Coleccion.Add(Contrato);
        Coleccion.Add(General);
    }
    /// <summary>
    /// Every caller shares this one instance, so an Add made anywhere through Coleccion changes the
    /// table for all later readers in the process.
    /// </summary>
    public static CodNomCollec Coleccion => _Coleccion;
    public static CodNom Nomina => _Nomina;
    public static CodNom Contrato => _Contrato;
    public static CodNom General => _General;
}

/// <summary>
/// Holds the numbered fields of Formato 220 as codes "37" to "51", each paired with the label text
/// shown in its description.
/// </summary>
public class CodigosFormato220
{
    private static CodNomCollec _Coleccion;
    private static CodNom _PagosAlEmpleado;
    private static CodNom _CesantiasEInteresesDeCesantias;
    private static CodNom _GastosDeRepresentacion;
    private static CodNom _PensionesJubilacionVejezEInvalidez;
    private static CodNom _OtrosIngresosOriginadosRelacionLaboral;
    private static CodNom _AportesObligatoriosSalud;
    private static CodNom _AportesObligatoriosFondosPensionesYSolidaridadPensional;
    private static CodNom _AportesVoluntariosFondosPensionesYCuentasAFC;
    private static CodNom _ValorRetencionEnLaFuentePorSalariosYDemasPagosLAborales;
    private static CodNom _Arrendamientos;
    private static CodNom _HonorariosComisionesYServicios;
    private static CodNom _InteresesRendimientosFinancieros;
    private static CodNom _EnajenacionDeActivosFijos;
    private static CodNom _LoteriasRifasApuestasYSimilares;
    static CodigosFormato220()
    {
        _Coleccion = new CodNomCollec();
        // The numbering runs 37 to 41, then 43 to 51; no entry uses "42". The description of 37
        // excludes values that belong to 38 through 41, so an amount should be put under only one
        // of these codes.
        _PagosAlEmpleado = new CodNom("37", "Pagos al empleado (No incluya los valores de las casillas 38 a 41)");
        _CesantiasEInteresesDeCesantias = new CodNom("38", "Cesantías e intereses de cesantías efectivamente pagadas en el período");
        _GastosDeRepresentacion = new CodNom("39", "Gastos de representación");
        _PensionesJubilacionVejezEInvalidez = new CodNom("40", "Pensiones de jubilación, vejez o invalidez");
        _OtrosIngresosOriginadosRelacionLaboral = new CodNom("41", "Otros ingresos originados en la relación laboral");
        _AportesObligatoriosSalud = new CodNom("43", "Aportes obligatorios por salud");
        _AportesObligatoriosFondosPensionesYSolidaridadPensional = new CodNom("44", "Aportes obligatorios a fondos de pensiones y solidaridad pensional");
        _AportesVoluntariosFondosPensionesYCuentasAFC = new CodNom("45", "Aportes voluntarios, a fondos de pensiones y cuentas AFC");
        _ValorRetencionEnLaFuentePorSalariosYDemasPagosLAborales = new CodNom("46", "Valor de la retención en la fuente por salarios y demás pagos laborales");
        _Arrendamientos = new CodNom("47", "Arrendamientos");
        _HonorariosComisionesYServicios = new CodNom("48", "Honorarios, comisiones y servicios");
        _InteresesRendimientosFinancieros = new CodNom("49", "Intereses y rendimientos financieros");
        _EnajenacionDeActivosFijos = new CodNom("50", "Enajenación de activos fijos");
        _LoteriasRifasApuestasYSimilares = new CodNom("51", "Loterias, rifas, apuestas y similares");
        // Entries are added in ascending numeric order of their codes, from "37" through "51",
        // which is the order the fields are assigned above.
        Coleccion.Add(PagosAlEmpleado);
        Coleccion.Add(CesantiasEInteresesDeCesantias);
        // The value built as _GastosDeRepresentacion is read through the property
        // GastosDeRepresencacion, and callers must use that spelling.
        Coleccion.Add(GastosDeRepresencacion);
        Coleccion.Add(PensionesJubilacionVejezEInvalidez);
        Coleccion.Add(OtrosIngresosOriginadosRelacionLaboral);
        Coleccion.Add(AportesObligatoriosSalud);
        Coleccion.Add(AportesObligatoriosFondosPensionesYSolidaridadPensional);
        Coleccion.Add(AportesVoluntariosFondosPensionesYCuentasAFC);
        Coleccion.Add(ValorRetencionEnLaFuentePorSalariosYDemasPagosLAborales);
        Coleccion.Add(Arrendamientos);
        Coleccion.Add(HonorariosComisionesYServicios);
        Coleccion.Add(InteresesRendimientosFinancieros);
        Coleccion.Add(EnajenacionDeActivosFijos);
        Coleccion.Add(LoteriasRifasApuestasYSimilares);
    }
    public static CodNomCollec Coleccion => _Coleccion;
    public static CodNom PagosAlEmpleado => _PagosAlEmpleado;
    public static CodNom CesantiasEInteresesDeCesantias => _CesantiasEInteresesDeCesantias;
    public static CodNom GastosDeRepresencacion => _GastosDeRepresentacion;
    public static CodNom PensionesJubilacionVejezEInvalidez => _PensionesJubilacionVejezEInvalidez;
    public static CodNom OtrosIngresosOriginadosRelacionLaboral => _OtrosIngresosOriginadosRelacionLaboral;
    public static CodNom AportesObligatoriosSalud => _AportesObligatoriosSalud;
    public static CodNom AportesObligatoriosFondosPensionesYSolidaridadPensional => _AportesObligatoriosFondosPensionesYSolidaridadPensional;
    public static CodNom AportesVoluntariosFondosPensionesYCuentasAFC => _AportesVoluntariosFondosPensionesYCuentasAFC;
    /// <summary>
    /// Code "46", the retention withheld on wages and other labour payments. It is the only entry
    /// among 43 to 46 that is not a contribution.
    /// </summary>
    public static CodNom ValorRetencionEnLaFuentePorSalariosYDemasPagosLAborales => _ValorRetencionEnLaFuentePorSalariosYDemasPagosLAborales;
    public static CodNom Arrendamientos => _Arrendamientos;
    public static CodNom HonorariosComisionesYServicios => _HonorariosComisionesYServicios;
    public static CodNom InteresesRendimientosFinancieros => _InteresesRendimientosFinancieros;
    public static CodNom EnajenacionDeActivosFijos => _EnajenacionDeActivosFijos;
    public static CodNom LoteriasRifasApuestasYSimilares => _LoteriasRifasApuestasYSimilares;
}

/// <summary>
/// Lists the states a contract can be in, with one-letter codes. All seven entries are added to
/// Coleccion, in the same order as the fields.
/// </summary>
public sealed class EstadoContrato
{
    private static CodNomCollec _ColeccionClases;
    private static CodNom _Activo;
    private static CodNom _Retirado;
    private static CodNom _Pensionado;
    private static CodNom _Suspendido;
    private static CodNom _Licencia;
    private static CodNom _Jubilado;
    private static CodNom _SeguridadSocial;
    static EstadoContrato()
    {
        _ColeccionClases = new CodNomCollec();
        _Activo = new CodNom("A", "Activo");
        _Retirado = new CodNom("R", "Retirado");
        _Pensionado = new CodNom("P", "Pensionado");
        _Suspendido = new CodNom("S", "Suspendido");
        _Licencia = new CodNom("L", "Licencia");
        _Jubilado = new CodNom("J", "Jubilado");
        // Seguridad social uses "E" because "S" already belongs to Suspendido. A new state must
        // also pick a letter that no other entry in this class uses.
        _SeguridadSocial = new CodNom("E", "Seguridad social");
        Coleccion.Add(Activo);
        Coleccion.Add(Retirado);
        Coleccion.Add(Pensionado);
        Coleccion.Add(Suspendido);
        Coleccion.Add(Licencia);
        Coleccion.Add(Jubilado);
        Coleccion.Add(SeguridadSocial);
    }
    /// <summary>
    /// The collection here is backed by a field named _ColeccionClases, but callers see the same
    /// Coleccion name as in the other classes.
    /// </summary>
    public static CodNomCollec Coleccion => _ColeccionClases;
    public static CodNom Activo => _Activo;
    public static CodNom Retirado => _Retirado;
    public static CodNom Pensionado => _Pensionado;
    public static CodNom Suspendido => _Suspendido;
    public static CodNom Licencia => _Licencia;
    public static CodNom Jubilado => _Jubilado;
    public static CodNom SeguridadSocial => _SeguridadSocial;
}
/// <summary>
/// Lists the states of a payroll with three one-letter codes: A, R and I.
/// </summary>
public sealed class EstadoNomina
{
    private static CodNomCollec _ColeccionClases;
    private static CodNom _Activa;
    private static CodNom _Retirado;
    private static CodNom _Inactiva;
    static EstadoNomina()
    {
        _ColeccionClases = new CodNomCollec();
        _Activa = new CodNom("A", "Activa");
        // The field is named _Retirado, but the entry it holds has the description "Retirada" and
        // is exposed through the property Retirada.
        _Retirado = new CodNom("R", "Retirada");
        _Inactiva = new CodNom("I", "Inactiva");
        Coleccion.Add(Activa);
        Coleccion.Add(Retirada);
        Coleccion.Add(Inactiva);
    }
    public static CodNomCollec Coleccion => _ColeccionClases;
    /// <summary>
    /// Activa shares code "A" with EstadoContrato.Activo. The two are separate CodNom objects, so a
    /// code string alone does not tell which table it came from.
    /// </summary>
    public static CodNom Activa => _Activa;
    public static CodNom Retirada => _Retirado;
    public static CodNom Inactiva => _Inactiva;
}

/// <summary>
/// Lists education levels with two-letter codes, all of them distinct within this class.
/// </summary>
public sealed class NivelEstudio
{
    private static CodNomCollec _ColeccionClases;
    private static CodNom _Ninguno;
    private static CodNom _Primaria;
    private static CodNom _Bachillerato;
    private static CodNom _Universitario;
    private static CodNom _Tecnologo;
    private static CodNom _Tecnico;
    private static CodNom _Especialista;
    private static CodNom _Maestria;
    private static CodNom _Postgrado;
    static NivelEstudio()
    {
        _ColeccionClases = new CodNomCollec();
        _Ninguno = new CodNom("NI", "Ninguno");
        _Primaria = new CodNom("PR", "Primaria");
        _Bachillerato = new CodNom("BA", "Bachillerato");
        _Universitario = new CodNom("UN", "Universitario");
        // Tecnologo is "TE" and Tecnico is "TC". The two codes differ only in their second letter,
        // so a mistyped code can silently resolve to the other level.
        _Tecnologo = new CodNom("TE", "Tecnologo");
        _Tecnico = new CodNom("TC", "Tecnico");
        _Especialista = new CodNom("ES", "Especialista");
        _Maestria = new CodNom("MA", "Maestria");
        _Postgrado = new CodNom("PG", "Postgrado");
        // The add order differs from the field order: Postgrado goes in after Tecnico and before
        // Especialista and Maestria. Any consumer that depends on the enumeration order of
        // Coleccion will see that sequence, provided the collection keeps insertion order.
        Coleccion.Add(Ninguno);
        Coleccion.Add(Primaria);
        Coleccion.Add(Bachillerato);
        Coleccion.Add(Universitario);
        Coleccion.Add(Tecnologo);
        Coleccion.Add(Tecnico);
        Coleccion.Add(Postgrado);
        Coleccion.Add(Especialista);
        Coleccion.Add(Maestria);
    }
    public static CodNomCollec Coleccion => _ColeccionClases;
    public static CodNom Ninguno => _Ninguno;
    public static CodNom Primaria => _Primaria;
    public static CodNom Bachillerato => _Bachillerato;
    public static CodNom Universitario => _Universitario;
    public static CodNom Tecnologo => _Tecnologo;
    public static CodNom Tecnico => _Tecnico;
    public static CodNom Especialista => _Especialista;
    public static CodNom Maestria => _Maestria;
    public static CodNom Postgrado => _Postgrado;
}
/// <summary>
/// Lists payroll novelties, the events that change an employee's payroll record, each with a
/// three-letter code. Many entries pass extra strings to CodNom that sort them into groups such as
/// transfers, absences and salary changes.
/// </summary>
public sealed class NovedadNomina
{
    private static CodNomCollec _Coleccion;
    private static CodNom _Ingreso;
    private static CodNom _Retiro;
    private static CodNom _TrasladoDesdeOtraEPS;
    private static CodNom _TrasladoAOtraEPS;
    private static CodNom _TrasladoDesdeOtraAFP;
    private static CodNom _TrasladoAOtraAFP;
    private static CodNom _VariacionPermanenteDeSalario;
    private static CodNom _VariacionTransitoriaDeSalario;
    private static CodNom _CambioTarifaEspecial;
    private static CodNom _SuspensionTemporalContratoTrabajo;
    private static CodNom _IncapacidadTemporalEnfermedadGeneral;
    private static CodNom _IncapacidadEnfermedadProfesional;
    private static CodNom _IncapacidadEnfermedadProfesionalOtro;
    private static CodNom _IncapacidadNoRemu;
    private static CodNom _LicenciaDeMaternidadOPaternidad;
    private static CodNom _LicenciaNoRemunerada;
    private static CodNom _Vacaciones;
    private static CodNom _AporteVoluntario;
    private static CodNom _VariacionCentroTrabajo;
    private static CodNom _PermisoRemunerado;
    private static CodNom _ComisionDeServicios;
    private static CodNom _LicenciasRemuneradas;
    private static CodNom _InicioResidenciaEnElExterior;
    private static CodNom _TiempoParcial;
    private static CodNom _VariacionIBCParafiscales;
    private static CodNom _VariacionHorasLaboradas;
    static NovedadNomina()
    {
        _Coleccion = new CodNomCollec();
        // Ingreso and Retiro use the two-argument constructor and pass no group string, unlike
        // most entries below.
        _Ingreso = new CodNom("ING", "Ingreso");
        _Retiro = new CodNom("RET", "Retiro");
        // The four transfer entries, for EPS and AFP in each direction, pass "Traslados" as a
        // third argument.
        _TrasladoDesdeOtraEPS = new CodNom("TDE", "Traslado desde otra EPS", "Traslados");
        _TrasladoAOtraEPS = new CodNom("TAE", "Traslado a otra EPS", "Traslados");
        _TrasladoDesdeOtraAFP = new CodNom("TDP", "Traslado desde otra AFP", "Traslados");
        _TrasladoAOtraAFP = new CodNom("TAP", "Traslado a otra AFP", "Traslados");
        _VariacionPermanenteDeSalario = new CodNom("VSP", "Variación permanente de salario");
        _VariacionTransitoriaDeSalario = new CodNom("VST", "Variación transitoria de salario");
        _CambioTarifaEspecial = new CodNom("VTE", "Cambio tarifa especial");
        // "Ausencias" marks absence-type novelties. SLN passes only that, while the incapacity and
        // leave entries below also pass a fourth string.
        _SuspensionTemporalContratoTrabajo = new CodNom("SLN", "Suspensión temporal contrato de trabajo", "Ausencias");
        // The four incapacity codes (IGE, IRP, IRO and INR) pass "Incapacidades" as a fourth
        // argument after "Ausencias". The two leave codes, LMA and LNR, pass "Licencias" in the
        // same position.
        _IncapacidadTemporalEnfermedadGeneral = new CodNom("IGE", "Incapacidad temporal enfermedad general", "Ausencias", "Incapacidades");
        _IncapacidadEnfermedadProfesional = new CodNom("IRP", "Incapacidad enfermedad profesional o por accidente de trabajo (IRL)", "Ausencias", "Incapacidades");
        _IncapacidadEnfermedadProfesionalOtro = new CodNom("IRO", "Incapacidad enfermedad profesional o por accidente de trabajo Otro", "Ausencias", "Incapacidades");
        // The field is _IncapacidadNoRemu, but callers read it through the property
        // IncapacidadNoRemunerada.
        _IncapacidadNoRemu = new CodNom("INR", "Incapacidad no remunerada", "Ausencias", "Incapacidades");
        _LicenciaDeMaternidadOPaternidad = new CodNom("LMA", "Licencia de maternidad o paternidad", "Ausencias", "Licencias");
        _LicenciaNoRemunerada = new CodNom("LNR", "Licencia no remunerada", "Ausencias", "Licencias");
        _Vacaciones = new CodNom("VAC", "Vacaciones", "Ausencias");
        // AporteVoluntario and VariacionCentroTrabajo use the two-argument form, so they belong to
        // none of the groups.
        _AporteVoluntario = new CodNom("AVP", "Aporte voluntario");
        _VariacionCentroTrabajo = new CodNom("VCT", "Variación centro de trabajo");
        _PermisoRemunerado = new CodNom("PRE", "Permiso remunerado", "Ausencias");
        _ComisionDeServicios = new CodNom("CSE", "Comisión de servicios", "Ausencias");
        _LicenciasRemuneradas = new CodNom("LRM", "Licencias remuneradas", "Ausencias");
        _InicioResidenciaEnElExterior = new CodNom("IRE", "Inicio residencia en el exterior", "Ausencias");
        _TiempoParcial = new CodNom("TPR", "Tiempo parcial", "Ausencias");
        // VIP and VHL pass "Salario", while the two salary variations VSP and VST above pass no
        // group string.
        _VariacionIBCParafiscales = new CodNom("VIP", "Variación IBC Parafiscales", "Salario");
        _VariacionHorasLaboradas = new CodNom("VHL", "Variacion Horas Laboradas", "Salario");
        // Coleccion receives 23 of the 26 entries. CambioTarifaEspecial, VariacionCentroTrabajo
        // and LicenciasRemuneradas are not added, so code that enumerates or searches Coleccion
        // will not find VTE, VCT or LRM; those entries can be reached only through their
        // properties.
        Coleccion.Add(Ingreso);
        Coleccion.Add(Retiro);
        Coleccion.Add(TrasladoDesdeOtraEPS);
        Coleccion.Add(TrasladoAOtraEPS);
        Coleccion.Add(TrasladoDesdeOtraAFP);
        Coleccion.Add(TrasladoAOtraAFP);
        Coleccion.Add(SuspensionTemporalContratoTrabajo);
        Coleccion.Add(IncapacidadTemporalEnfermedadGeneral);
        Coleccion.Add(IncapacidadEnfermedadProfesional);
        Coleccion.Add(IncapacidadEnfermedadProfesionalOtro);
        // This goes through the property IncapacidadNoRemunerada, which returns
        // _IncapacidadNoRemu.
        Coleccion.Add(IncapacidadNoRemunerada);
        Coleccion.Add(LicenciaDeMaternidadOPaternidad);
        Coleccion.Add(LicenciaNoRemunerada);
        Coleccion.Add(Vacaciones);
        Coleccion.Add(PermisoRemunerado);
        Coleccion.Add(AporteVoluntario);
        Coleccion.Add(ComisionDeServicios);
        Coleccion.Add(InicioResidenciaEnElExterior);
        Coleccion.Add(TiempoParcial);
        Coleccion.Add(VariacionIBCParafiscales);
        // The salary variations are added last, after the absence and contribution entries, even
        // though their fields were assigned earlier. The add order therefore does not follow the
        // order of the field assignments.
        Coleccion.Add(VariacionPermanenteDeSalario);
        Coleccion.Add(VariacionTransitoriaDeSalario);
        Coleccion.Add(VariacionHorasLaboradas);
    }
    public static CodNomCollec Coleccion => _Coleccion;
    public static CodNom Ingreso => _Ingreso;
    public static CodNom Retiro => _Retiro;
    public static CodNom TrasladoDesdeOtraEPS => _TrasladoDesdeOtraEPS;
    public static CodNom TrasladoAOtraEPS => _TrasladoAOtraEPS;
    public static CodNom TrasladoDesdeOtraAFP => _TrasladoDesdeOtraAFP;
    public static CodNom TrasladoAOtraAFP => _TrasladoAOtraAFP;
    public static CodNom VariacionPermanenteDeSalario => _VariacionPermanenteDeSalario;
    public static CodNom VariacionTransitoriaDeSalario => _VariacionTransitoriaDeSalario;
    public static CodNom CambioTarifaEspecial => _CambioTarifaEspecial;
    public static CodNom SuspensionTemporalContratoTrabajo => _SuspensionTemporalContratoTrabajo;
    public static CodNom IncapacidadTemporalEnfermedadGeneral => _IncapacidadTemporalEnfermedadGeneral;
    public static CodNom IncapacidadEnfermedadProfesional => _IncapacidadEnfermedadProfesional;
    public static CodNom IncapacidadEnfermedadProfesionalOtro => _IncapacidadEnfermedadProfesionalOtro;
    public static CodNom IncapacidadNoRemunerada => _IncapacidadNoRemu;
    public static CodNom LicenciaDeMaternidadOPaternidad => _LicenciaDeMaternidadOPaternidad;
    public static CodNom LicenciaNoRemunerada => _LicenciaNoRemunerada;
    public static CodNom Vacaciones => _Vacaciones;
    public static CodNom AporteVoluntario => _AporteVoluntario;
    public static CodNom VariacionCentroTrabajo => _VariacionCentroTrabajo;
    public static CodNom PermisoRemunerado => _PermisoRemunerado;
    public static CodNom ComisionDeServicios => _ComisionDeServicios;
    public static CodNom LicenciasRemuneradas => _LicenciasRemuneradas;
    public static CodNom InicioResidenciaEnElExterior => _InicioResidenciaEnElExterior;
    public static CodNom TiempoParcial => _TiempoParcial;
    public static CodNom VariacionIBCParafiscales => _VariacionIBCParafiscales;
    public static CodNom VariacionHorasLaboradas => _VariacionHorasLaboradas;
}
/// <summary>
/// Lists how often a payroll is paid, with one-letter codes. All nine entries are added to
/// Coleccion, in the order the fields are assigned.
/// </summary>
public sealed class PeriocidadNominax
{
    private static CodNomCollec _Coleccion;
    private static CodNom _Mensual;
    private static CodNom _Quincenal;
    private static CodNom _Semanal;
    private static CodNom _Catorcenal;
    private static CodNom _Diaria;
    private static CodNom _Semestral;
    private static CodNom _Trimestral;
    private static CodNom _Anual;
    private static CodNom _Otra;
    static PeriocidadNominax()
    {
        _Coleccion = new CodNomCollec();
        _Mensual = new CodNom("M", "Mensual");
        _Quincenal = new CodNom("Q", "Quincenal");
        // Semanal takes "S", so Semestral below uses "E"; the two must not be swapped when codes
        // are stored or compared.
        _Semanal = new CodNom("S", "Semanal");
        _Catorcenal = new CodNom("C", "Catorcenal");
        _Diaria = new CodNom("D", "Diaria");
        _Semestral = new CodNom("E", "Semestral");
        _Trimestral = new CodNom("T", "Trimestral");
        // Anual uses "A", the same letter as the active states in EstadoContrato and EstadoNomina,
        // so a stored code needs its table to be known before it can be read.
        _Anual = new CodNom("A", "Anual");
        _Otra = new CodNom("O", "Otra");
        Coleccion.Add(Mensual);
        Coleccion.Add(Quincenal);
        Coleccion.Add(Semanal);
        Coleccion.Add(Catorcenal);
        Coleccion.Add(Diaria);
        Coleccion.Add(Semestral);
        Coleccion.Add(Trimestral);
        Coleccion.Add(Anual);
        Coleccion.Add(Otra);
    }
    public static CodNomCollec Coleccion => _Coleccion;
    public static CodNom Mensual => _Mensual;
    public static CodNom Quincenal => _Quincenal;
    public static CodNom Semanal => _Semanal;
    public static CodNom Catorcenal => _Catorcenal;
    public static CodNom Diaria => _Diaria;
    public static CodNom Semestral => _Semestral;
    public static CodNom Trimestral => _Trimestral;
    public static CodNom Anual => _Anual;
    public static CodNom Otra => _Otra;
}
/// <summary>
/// Lists which liquidation period applies: codes "1" to "5" select a single period, and "T" selects
/// all of them.
/// </summary>
public sealed class PeriodoLiquidacion
{
    private static CodNomCollec _Coleccion;
    private static CodNom _Uno;
    private static CodNom _Dos;
    private static CodNom _Tres;
    private static CodNom _Cuatro;
    private static CodNom _Cinco;
    private static CodNom _Todos;
    static PeriodoLiquidacion()
    {
        _Coleccion = new CodNomCollec();
        // The codes are digit strings, not numbers. Comparing them as text gives the same order as
        // their values only because each is a single digit.
        _Uno = new CodNom("1", "Uno");
        _Dos = new CodNom("2", "Dos");
        _Tres = new CodNom("3", "Tres");
        _Cuatro = new CodNom("4", "Cuatro");
        _Cinco = new CodNom("5", "Cinco");
        _Todos = new CodNom("T", "Todos");
        Coleccion.Add(Uno);
        Coleccion.Add(Dos);
        Coleccion.Add(Tres);
        Coleccion.Add(Cuatro);
        Coleccion.Add(Cinco);
        Coleccion.Add(Todos);
    }
    public static CodNomCollec Coleccion => _Coleccion;
    public static CodNom Uno => _Uno;
    public static CodNom Dos => _Dos;
    public static CodNom Tres => _Tres;
    public static CodNom Cuatro => _Cuatro;
    public static CodNom Cinco => _Cinco;
    public static CodNom Todos => _Todos;
}
