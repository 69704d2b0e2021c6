/*
 * Holds one record as settable properties with no behavior; cuentaID starts null via null!, and
 * every other member, empresaID included, is nullable.
 */
namespace ERP.Entities.Results;

public class Conciliabanco_Result
{
    public int? extractoID { get; set; }

    public DateTime? fecha { get; set; }

    public string detalle { get; set; }

    public decimal? movextracto { get; set; }

    public decimal? movsistema { get; set; }

    public DateTime? fdesde { get; set; }

    public DateTime? fhasta { get; set; }

    public string cuentaID { get; set; } = null!;

    public decimal? saldoext { get; set; }

    public string tipo { get; set; }

    public string numero { get; set; }

    public decimal? salini { get; set; }

    public decimal? debito { get; set; }

    public decimal? credito { get; set; }

    /// <summary>
    /// salini, debito, credito and saldo are independent nullable decimals; nothing in this class
    /// computes saldo from the others, so it holds whatever value was assigned.
    /// </summary>
    public decimal? saldo { get; set; }

    public string chequenum { get; set; }

    public string voucher { get; set; }

    public int? tipodocbID { get; set; }

    public int? extracrorelaID { get; set; }

    public bool? concilia { get; set; }

    public int? itcontabID { get; set; }

    public string tiporeg { get; set; }

    public int? areadatosID { get; set; }

    public int? empresaID { get; set; }
}
