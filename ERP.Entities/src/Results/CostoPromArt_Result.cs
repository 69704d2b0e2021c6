/*
 * Holds one nullable decimal, costopromedio, null until assigned.
 */
namespace ERP.Entities.Results;

public class CostoPromArt_Result
{
    public decimal? costopromedio { get; set; }
}
