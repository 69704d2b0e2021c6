/*
 * Holds one record of text, amounts, a count and dates as settable properties; every member except
 * empresaID can be null, and an unset empresaID reads as 0.
 */
namespace ERP.Entities.Results;

public class CIDItFpagosV2_Result
{
    public string campo1 { get; set; }

    public string nomfpago { get; set; }

    public decimal? vrfpago { get; set; }

    public int? nfpago { get; set; }

    public DateTime? fechainicio { get; set; }

    public DateTime? fechacierre { get; set; }

    public string usuario { get; set; }

    public string pc { get; set; }

    public Guid? turnocajaID { get; set; }

    public int empresaID { get; set; }

    public string vendedorID { get; set; }

    public string nomven { get; set; }
}
