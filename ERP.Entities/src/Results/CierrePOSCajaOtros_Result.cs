/*
 * Holds one record as settable properties; Valor is capitalized and nullable, and only empresaID
 * is non-nullable, defaulting to 0.
 */
namespace ERP.Entities.Results;

public class CierrePOSCajaOtros_Result
{
    public string tipo { get; set; }

    public decimal? Valor { get; set; }

    public Guid? turnocajaID { get; set; }

    public DateTime? fechainicio { get; set; }

    public DateTime? fechacierre { get; set; }

    public string usuario { get; set; }

    public string pc { get; set; }

    public int empresaID { get; set; }
}
