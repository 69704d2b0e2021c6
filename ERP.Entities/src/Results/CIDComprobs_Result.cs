/*
 * Holds one record as plain settable properties with no logic; the decimal amounts may be null,
 * while fecha, anulado and empresaID fall back to their type defaults when unset.
 */
namespace ERP.Entities.Results;

public class CIDComprobs_Result
{
    public DateTime fecha { get; set; }

    public string tipomov { get; set; }

    public decimal? vrtotal { get; set; }

    public decimal? vriva { get; set; }

    public decimal? cantidad { get; set; }

    public decimal? vrico { get; set; }

    public decimal? vrdescuento { get; set; }

    public decimal? otroscostos { get; set; }

    public string logpcname { get; set; } = null!;

    public bool anulado { get; set; }

    public string comprobante { get; set; } = null!;

    public int empresaID { get; set; }
}
