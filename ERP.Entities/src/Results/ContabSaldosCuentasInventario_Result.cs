/*
 * Holds one record as settable properties; cuentaID starts null via null!, areadatosID is a
 * non-nullable int, and the four decimals may be null.
 */
namespace ERP.Entities.Results;

public class ContabSaldosCuentasInventario_Result
{
    public string cuentaID { get; set; } = null!;

    public int areadatosID { get; set; }

    public decimal? salant { get; set; }

    public decimal? debito { get; set; }

    public decimal? credito { get; set; }

    public decimal? saldo { get; set; }

    public string nomareadatos { get; set; }

    public string nomcuenta { get; set; }
}
