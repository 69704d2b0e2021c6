/*
 * Holds one record with the same members and types as CierrePOSCajaOtros_Result, except that the
 * amount is named valor in lower case.
 */
namespace ERP.Entities.Results;

public class CierrePOSCajaVentas_Result
{
    public string tipo { get; set; }

    public decimal? valor { get; set; }

    public Guid? turnocajaID { get; set; }

    public DateTime? fechainicio { get; set; }

    public DateTime? fechacierre { get; set; }

    public string usuario { get; set; }

    public string pc { get; set; }

    public int empresaID { get; set; }
}
