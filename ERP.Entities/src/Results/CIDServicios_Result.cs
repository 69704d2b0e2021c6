/*
 * Holds one record of two nullable amounts, nomserv, an optional turnocajaID and a non-nullable
 * empresaID.
 */
namespace ERP.Entities.Results;

public class CIDServicios_Result
{
    public decimal? vrtotal { get; set; }

    public decimal? vriva { get; set; }

    public string nomserv { get; set; }

    public Guid? turnocajaID { get; set; }

    public int empresaID { get; set; }
}
