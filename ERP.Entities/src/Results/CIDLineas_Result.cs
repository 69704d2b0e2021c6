/*
 * Holds one record as settable properties; tipomov starts null via null!, empresaID defaults to 0,
 * and the remaining members may stay null.
 */
namespace ERP.Entities.Results;

public class CIDLineas_Result
{
    public string tipomov { get; set; } = null!;

    public decimal? vrtotal { get; set; }

    public decimal? vriva { get; set; }

    public decimal? vrico { get; set; }

    public string nomlin { get; set; }

    public string nomgrupo { get; set; }

    public Guid? turnocajaID { get; set; }

    public int empresaID { get; set; }
}
