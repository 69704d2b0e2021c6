/*
 * Holds one record as settable properties; tipomov starts null despite its null! initializer, and
 * the decimals and turnocajaID may stay null.
 */
namespace ERP.Entities.Results;

public class CIDDetalles_Result
{
    public string detalle { get; set; }

    public string tipomov { get; set; } = null!;

    public decimal? vrtotal { get; set; }

    public decimal? vriva { get; set; }

    public decimal? cantidad { get; set; }

    public decimal? vrico { get; set; }

    public decimal? otroscostos { get; set; }

    public Guid? turnocajaID { get; set; }
}
