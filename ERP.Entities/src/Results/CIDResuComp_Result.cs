/*
 * Holds one record of counts, amounts, text and dates as settable properties with no behavior;
 * most members are nullable, and empresaID and vrimpbolsa are value types that read 0 when not
 * assigned.
 */
namespace ERP.Entities.Results;

public class CIDResuComp_Result
{
    public string campo1 { get; set; }

    public string pc { get; set; }

    public string tipo { get; set; }

    public int? ncomprobs { get; set; }

    public string desde { get; set; }

    public string hasta { get; set; }

    public int? nanulados { get; set; }

    public decimal? vrtotal { get; set; }

    public decimal? vrsubtotal { get; set; }

    public decimal? vrretef { get; set; }

    public decimal? vrretei { get; set; }

    public decimal? vriva { get; set; }

    public decimal? vripocon { get; set; }

    public string prefijoresol { get; set; }

    public string bodegaID { get; set; }

    public Guid? turnocajaID { get; set; }

    public DateTime? fechainicio { get; set; }

    public DateTime? fechacierre { get; set; }

    public string usuario { get; set; }

    public int empresaID { get; set; }

    public string vendedorID { get; set; }

    public string nomven { get; set; }

    public int? comodin { get; set; }

    /// <summary>
    /// Unlike the other decimals here, vrimpbolsa is not nullable, so a missing value cannot be
    /// told apart from a real zero.
    /// </summary>
    public decimal vrimpbolsa { get; set; }
}
