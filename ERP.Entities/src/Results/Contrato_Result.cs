/*
 * Holds one record as settable properties with no behavior, mixing text codes, dates, amounts,
 * counts and flags. Six strings start null via null!, and value-type members such as fechaini,
 * fechafin, sueldobasico and mediopago read their defaults when unset.
 */
namespace ERP.Entities.Results;

public class Contrato_Result
{
    public int id { get; set; }

    public string terceroID { get; set; } = null!;

    public string numcontrato { get; set; } = null!;

    public string nominaID { get; set; }

    public string estado { get; set; } = null!;

    public string tipocontrato { get; set; } = null!;

    public string tipoliquidacion { get; set; } = null!;

    /// <summary>
    /// fechaini and fechafin are non-nullable DateTime, so an unset value reads DateTime.MinValue
    /// rather than null, and a missing end date cannot be stored as null.
    /// </summary>
    public DateTime fechaini { get; set; }

    public DateTime fechafin { get; set; }

    public string tipovinculacion { get; set; }

    public string cargoID { get; set; }

    /// <summary>
    /// sueldobasico and sueldointegral are non-nullable decimals reading 0 when unset, unlike
    /// sueldovariable further down, which may be null.
    /// </summary>
    public decimal sueldobasico { get; set; }

    public decimal sueldointegral { get; set; }

    public string bancoID { get; set; }

    public string tipocuenta { get; set; }

    public string cuentabancaria { get; set; }

    public string propiedadcuenta { get; set; }

    public string ccostoID { get; set; }

    public string ciudadID { get; set; } = null!;

    public string motivoretiro { get; set; }

    public int? tiempoprueba { get; set; }

    public bool? incluyesabado { get; set; }

    public string nroactoadm { get; set; }

    public DateTime? fvacacionpagas { get; set; }

    public string riesgoID { get; set; }

    public int? diasparavaca { get; set; }

    public int? diasvaca { get; set; }

    public bool? diashabiles { get; set; }

    public decimal? sueldovariable { get; set; }

    public int areadatosID { get; set; }

    public int empresaID { get; set; }

    public string prorrogac { get; set; }

    public decimal? salfacprest { get; set; }

    /// <summary>
    /// altoriesgodepension is a plain bool defaulting to false, while incluyesabado and diashabiles
    /// above are bool? and can also be null.
    /// </summary>
    public bool altoriesgodepension { get; set; }

    public int mediopago { get; set; }

    public string tipocotizante { get; set; }

    public string subtipocotizante { get; set; }

    public DateTime? ffinindemnizacion { get; set; }

    public int? tiempolaboral_personalizadoID { get; set; }

    public string areacostoID { get; set; }

    public int periocidadnominaID { get; set; }

    public string nomareacosto { get; set; }

    public string nomempleado { get; set; }

    public string nomcargo { get; set; }

    public string nomnomina { get; set; }

    /// <summary>
    /// porcen_empleador and diasperiocidad are value types that read 0 when unset, whereas the four
    /// members that follow are nullable.
    /// </summary>
    public decimal porcen_empleador { get; set; }

    public int diasperiocidad { get; set; }

    public decimal? diasmeslaboral { get; set; }

    public decimal? horasturnolaboral { get; set; }

    public decimal? horasmeslaboral { get; set; }

    public decimal? horasturnolaboralapagar { get; set; }
}
