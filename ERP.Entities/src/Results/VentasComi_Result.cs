/*
 * Holds one commission sales line: date, seller, document, article, quantities in presentation and
 * kilos, unit price, subtotal, discount, commission amount and percentage, VAT, cost, item and
 * overall profit and profitability percentages, client, invoice totals, cash and credit splits,
 * proration factor, company and group sales, grouping codes and the rule applied. Apart from
 * empresaID, every value-type member is nullable, and nothing here derives one amount from
 * another.
 */
using System;

namespace ERP.Entities.Results
{
    public class VentasComi_Result
    {
        /// <summary>
        /// idreg is a nullable long, so a row can lack it and should not be keyed on it alone.
        /// </summary>
        public Nullable<long> idreg { get; set; }

        public Nullable<DateTime> fecha { get; set; }

        public string vendedorID { get; set; }

        public string tipo { get; set; }

        public string numero { get; set; }

        public string articuloID { get; set; }

        public string nomarticulo { get; set; }

        public Nullable<decimal> cantidadpres { get; set; }

        public Nullable<decimal> cantidadkilos { get; set; }

        public Nullable<decimal> vrunit { get; set; }

        public Nullable<decimal> vrsubtotal { get; set; }

        public Nullable<decimal> vrdto { get; set; }

        public Nullable<decimal> vrcomision { get; set; }

        public Nullable<decimal> pcomision { get; set; }

        public Nullable<decimal> vriva { get; set; }

        public Nullable<decimal> vrcostotal { get; set; }

        public Nullable<decimal> putilidaditem { get; set; }

        public Nullable<decimal> prentabilidadtem { get; set; }

        public Nullable<decimal> putilidad { get; set; }

        public Nullable<decimal> prentabilidad { get; set; }

        public string clasedoc { get; set; }

        public string nomvendedor { get; set; }

        public string clienteID { get; set; }

        public string nomcliente { get; set; }

        public Nullable<decimal> vrtotal { get; set; }

        public Nullable<decimal> vrfpago { get; set; }

        public Nullable<decimal> vrtotventa { get; set; }

        public Nullable<decimal> vrtotventaNeta { get; set; }

        public Nullable<decimal> vrtotalfactura { get; set; }

        public Nullable<decimal> vrsubtotalfactura { get; set; }

        public Nullable<decimal> vrivafactura { get; set; }

        public Nullable<decimal> vrdtofactura { get; set; }

        public Nullable<decimal> vrcostounit { get; set; }

        /// <summary>
        /// factorprorrateo is carried as given; the class does not apply it to any amount.
        /// </summary>
        public Nullable<decimal> factorprorrateo { get; set; }

        public Nullable<int> documentID { get; set; }

        /// <summary>
        /// tiponumero is a stored string, unlike the computed TipoNumero in
        /// DocumentoContabInventarioDifResult.
        /// </summary>
        public string tiponumero { get; set; }

        public Nullable<decimal> vrventaempresa { get; set; }

        public Nullable<decimal> vrventaempresagrupo { get; set; }

        /// <summary>
        /// vendedoresgrupo is a nullable int, so any per-seller share taken from
        /// vrventaempresagrupo must handle both null and zero.
        /// </summary>
        public Nullable<int> vendedoresgrupo { get; set; }

        public string reglaapli { get; set; }

        public int empresaID { get; set; }

        public Nullable<decimal> vrtotContadoVendedor { get; set; }

        public Nullable<decimal> vrtotCreditoVendedor { get; set; }

        public Nullable<decimal> vrContadoFactura { get; set; }

        public Nullable<decimal> vrCreditoFactura { get; set; }

        public string marcaID { get; set; }

        public string lineaID { get; set; }

        public string grupoID { get; set; }

        public string grupovendID { get; set; }

        public string grupoterID { get; set; }

        public Nullable<decimal> pdto { get; set; }

        public string bodegaID { get; set; }

        public string repvendID { get; set; }

        public string nomrepvend { get; set; }

        public string listprecioID { get; set; }

        public Nullable<int> AntiguedadClienteEnMeses { get; set; }

        /// <summary>
        /// formasdepagocodigoAGG and vrfpagosvaloresAGG are plain strings; any list they hold has
        /// to be parsed by the reader.
        /// </summary>
        public string formasdepagocodigoAGG { get; set; }

        public string vrfpagosvaloresAGG { get; set; }
    }
}
