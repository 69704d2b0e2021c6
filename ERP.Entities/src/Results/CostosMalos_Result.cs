/*
 * Holds one record as settable properties; tipo, numero and articuloID start null via null!, while
 * artID, fecha and empresaID read type defaults when unset.
 */
namespace ERP.Entities.Results;

public class CostosMalos_Result
{
    public string tipo { get; set; } = null!;

    public string numero { get; set; } = null!;

    public decimal? vrcosto { get; set; }

    public decimal? ultcosto { get; set; }

    public decimal? desv { get; set; }

    public string articuloID { get; set; } = null!;

    public string nomart { get; set; }

    public int artID { get; set; }

    public DateTime fecha { get; set; }

    public decimal? diferencia { get; set; }

    public int empresaID { get; set; }
}
