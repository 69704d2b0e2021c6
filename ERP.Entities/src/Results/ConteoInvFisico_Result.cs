/*
 * Holds one record as settable properties; nominvfisico, articuloID and presentacion start null
 * via null!, while fecha and empresaID read type defaults when unset.
 */
namespace ERP.Entities.Results;

public class ConteoInvFisico_Result
{
    public DateTime fecha { get; set; }

    public string nominvfisico { get; set; } = null!;

    public string articuloID { get; set; } = null!;

    public string presentacion { get; set; } = null!;

    /// <summary>
    /// cantidad is decimal?, while cantidadpres, factorpres and ultcosto are value types that read
    /// 0 when unset, so only cantidad can signal a missing value.
    /// </summary>
    public decimal? cantidad { get; set; }

    public decimal cantidadpres { get; set; }

    public int factorpres { get; set; }

    public string lineaID { get; set; }

    public string grupoID { get; set; }

    public string marcaID { get; set; }

    public string tarivaID { get; set; }

    public string refprovee { get; set; }

    public decimal ultcosto { get; set; }

    public string nomlinea { get; set; }

    public string nommarca { get; set; }

    public string nomgrupo { get; set; }

    public string nomarticulo { get; set; }

    public string ubica { get; set; }

    public int empresaID { get; set; }
}
