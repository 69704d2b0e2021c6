/*
 * Holds one record as settable properties; tipo, numero and cuentaID start null via null!, and
 * every other member, empresaID included, may be null.
 */
namespace ERP.Entities.Results;

public class ComprobSinRequerido_Result
{
    public string tipo { get; set; } = null!;

    public string numero { get; set; } = null!;

    public DateTime? fecha { get; set; }

    public string ccostoID { get; set; }

    public string terceroID { get; set; }

    public string cuentaID { get; set; } = null!;

    public string articuloID { get; set; }

    public decimal? debito { get; set; }

    public decimal? credito { get; set; }

    public int? empresaID { get; set; }
}
