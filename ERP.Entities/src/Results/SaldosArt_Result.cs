/*
 * Holds one row of period, key and nullable amount fields with no logic. areadatosID and empresaID
 * are its only non-nullable members and read 0 when unset.
 */
namespace ERP.Entities.Results;

public class SaldosArt_Result {
	public int? ano { get; set; }
	public int? mes { get; set; }
	public string? articuloID { get; set; }
	public string? bodegaID { get; set; }
	public string? cuentaID { get; set; }
	public string? presentacion { get; set; }
	public decimal? saldocostoant { get; set; }
	public decimal? salcantant { get; set; }
	public decimal? debito { get; set; }
	public decimal? credito { get; set; }
	public decimal? cantidad { get; set; }
	public decimal? saldocosto { get; set; }
	public decimal? costopromedio { get; set; }
	/// <summary>
	/// anomes is its own int? and is not derived from ano and mes here, so it can be null or
	/// disagree with them.
	/// </summary>
	public int? anomes { get; set; }
	public string? nomcuenta { get; set; }
	public string? lineaID { get; set; }
	public string? marcaID { get; set; }
	public string? grupoID { get; set; }
	public string? tarivaID { get; set; }
	public int areadatosID { get; set; }
	public int empresaID { get; set; }
}
