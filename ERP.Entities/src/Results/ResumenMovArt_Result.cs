/*
 * Holds one row of period fields and movement quantities, all nullable, with no logic. Any
 * quantity left unassigned stays null rather than 0, and nothing here ties mes to nommes.
 */
namespace ERP.Entities.Results;

public class ResumenMovArt_Result {
	public int? mes { get; set; }
	public string? nommes { get; set; }
	public int? ano { get; set; }
	public string? articuloID { get; set; }
	public decimal? cantcompras { get; set; }
	public decimal? cantDevCompras { get; set; }
	public decimal? cantventas { get; set; }
	public decimal? cantdevventas { get; set; }
	public decimal? cantNotaInv { get; set; }
	public decimal? cantremicompra { get; set; }
	public decimal? cantremiventa { get; set; }
	public int? empresaID { get; set; }
}
