/*
 * Holds one record as settable properties; tipomov starts null via null!, and piva, orden and
 * empresaID are non-nullable and read 0 when unset, while the other amounts may be null.
 */
namespace ERP.Entities.Results;

public class CierrePOSVentas_Result
{
    public string Agrupa { get; set; }

    public string tipomov { get; set; } = null!;

    public decimal? vrtotal { get; set; }

    public decimal? vriva { get; set; }

    public decimal? cantidad { get; set; }

    public decimal? vrico { get; set; }

    public decimal? otroscostos { get; set; }

    public decimal piva { get; set; }

    public string vendedorID { get; set; }

    public string logpcname { get; set; }

    public string logusucreo { get; set; }

    public int orden { get; set; }

    public Guid? turnocajaID { get; set; }

    public int empresaID { get; set; }
}
