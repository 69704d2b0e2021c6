/*
 * Wide result row mixing nullable members with five non-nullable ones: fecha, fechafactura,
 * fecharecaudo, vrtotal and empresaID. These five read DateTime.MinValue or 0 when left
 * unassigned, so a missing date or total looks like a real value. No member is computed from
 * another.
 */
namespace ERP.Entities.Results
{
    public class RecaudoComi_Result
    {
        /// <summary>
        /// idreg is long?, the only 64-bit member in the row.
        /// </summary>
        public long? idreg { get; set; }
        public string? tercomiID { get; set; }
        public string? nomtercomi { get; set; }
        public string? tipo { get; set; }
        /// <summary>
        /// numero is a string here, while PedidoConAgotados_Result holds its Numero as int?.
        /// </summary>
        public string? numero { get; set; }
        public DateTime fecha { get; set; }
        public string? clienteID { get; set; }
        public string? nomcliente { get; set; }
        public string? factura { get; set; }
        public string? cuotadocr { get; set; }
        public decimal? vrabono { get; set; }
        public decimal? vrretenciones { get; set; }
        public decimal? vrdescuentos { get; set; }
        /// <summary>
        /// RecaudoTotalPeriodo, CxCPeriodo and pRecaudoPeriodo are independent settable values;
        /// nothing here derives pRecaudoPeriodo from the other two.
        /// </summary>
        public decimal? RecaudoTotalPeriodo { get; set; }
        public decimal? CxCPeriodo { get; set; }
        public decimal? pRecaudoPeriodo { get; set; }
        public bool? cancela { get; set; }
        public DateTime fechafactura { get; set; }
        public DateTime? fechaentrega { get; set; }
        public DateTime? FechavenceCuota { get; set; }
        public DateTime? FechavenFactura { get; set; }
        /// <summary>
        /// dias, DiasVencidaFactura and diasmora are int? counts held separately from the date
        /// members; the class does not compute any of them from a date.
        /// </summary>
        public int? dias { get; set; }
        public int? DiasVencidaFactura { get; set; }
        public DateTime? fechareal { get; set; }
        public decimal vrtotal { get; set; }
        public decimal? vrsubtotal { get; set; }
        public decimal? vrcomision { get; set; }
        public decimal? vrfpago { get; set; }
        public DateTime fecharecaudo { get; set; }
        public decimal? pRecaudoEstaFactura { get; set; }
        public decimal? vrSubTotalVentasEmpresa { get; set; }
        public string? tiponumero { get; set; }
        public decimal? pcomision { get; set; }
        public decimal? saldo { get; set; }
        public string? clase { get; set; }
        public string? reglaapli { get; set; }
        public int empresaID { get; set; }
        public string? grupovendID { get; set; }
        public string? grupoterID { get; set; }
        public int? vendedoresgrupo { get; set; }
        public int? docrelaID { get; set; }
        public string? repvendID { get; set; }
        public string? nomrepvend { get; set; }
        public string? listprecioID { get; set; }
        public int? AntiguedadClienteEnMeses { get; set; }
        public int? diasmora { get; set; }
        public string? fpagoID { get; set; }
        public string? clasepago { get; set; }
        public string? cuentaID { get; set; }
    }
}
