/*
 * Carries one flat row of commission detail, placing sales-line amounts, collection amounts
 * against invoices, and period totals and goals side by side in a single type. It has no behavior:
 * values are only stored and read, and whoever fills it decides which groups are populated. Nearly
 * every member is nullable, so an unfilled value reads as null. AntiguedadCliente,
 * valorfacturacontado and valorfacturacredito are value types and default to zero.
 */
using System;



namespace ERP.Entities.NotMappedClasses
{
    /// <summary>
    /// Its members match ComisionDetalle_NoMapX, except that this type lacks clasedoc and
    /// vendedoresgrupo.
    /// </summary>
    public class ComisionDetalleReca_NoMap
    {
        public string tercomiID { get; set; }
        public string tervendID { get; set; }
        public string nomtercomi { get; set; }
        public string nomvendedor { get; set; }
        public string tipocomision { get; set; }

        /// <summary>
        /// Nullable, so a row without a rule keeps reglaID as null rather than zero.
        /// </summary>
        public int? reglaID { get; set; }

        public string tipo { get; set; }
        public string numero { get; set; }
        public DateTime? fecha { get; set; }
        public string articuloID { get; set; }
        public string nomart { get; set; }
        public decimal? cantidad { get; set; }
        public decimal? vrunit { get; set; }

        //ventas
        public decimal? vrsubtotal { get; set; }
        public decimal? vrtotal { get; set; }
        public decimal? vrtotventaneta { get; set; }
        public decimal? vrtotventa { get; set; }
        public decimal? vrsubtfactura { get; set; }
        public decimal? vrtotfactura { get; set; }
        public decimal? vrdtofactura { get; set; }
        public decimal? vrivafactura { get; set; }
        public decimal? vrdto { get; set; }
        public decimal? vrrete { get; set; }
        public decimal? vrcostototal { get; set; }
        public decimal? vrcostouni { get; set; }
        public decimal? putilitem { get; set; }
        public decimal? prentaitem { get; set; }


        //recaudos
        public string factura { get; set; }
        public decimal? saldo { get; set; }
        public decimal? vrabono { get; set; }

        public string nombreregla { get; set; }
        /// <summary>
        /// idreg is a long, unlike the int reglaID, so it can hold identifiers beyond the int
        /// range.
        /// </summary>
        public long? idreg { get; set; }

        public DateTime? fechafactura { get; set; }

        /// <summary>
        /// dias and diasmora are set on their own; nothing in this type derives either one from
        /// fechafactura or fechavencefactura.
        /// </summary>
        public int? dias { get; set; }

        public int? diasmora { get; set; }

        public string formasdepagocodigoAGG { get; set; }



        public DateTime? fechavencefactura { get; set; }


        public decimal? vrcomision { get; set; }


        public decimal? pcomi { get; set; }
        //para los cambios de fechas
        //ventas por año evaluado
        public decimal? vrventasempresa { get; set; }
        // meta general de ventas
        public decimal? vrmentagralventas { get; set; }
        //meta vendedor de ventas
        public decimal? vrmetavendventas { get; set; }
        //ventas por vendedor
        public decimal? vrventasvendedor { get; set; }
        //cartera vendedor
        public decimal? vrrecaudovend { get; set; }
        //valor cartera de la empresa (todos los vendedores)
        public decimal? vrcxcvendedor { get; set; }
        //recaudo empresa (todos los vendedores)
        public decimal? vrrecaudoempresa { get; set; }
        //procentaje recaudo
        public decimal? precaudo { get; set; }
        public decimal? putilempresa { get; set; }
        public decimal? prentaempresa { get; set; }
        public string clienteID { get; set; }
        public string nomcliente { get; set; }
        public string formula { get; set; }
        public decimal? pdto { get; set; }
        public string listprecioID { get; set; }
        /// <summary>
        /// These three are non-nullable, so a row that never sets them reports zero, and that
        /// cannot be told apart from a real zero amount or age.
        /// </summary>
        public int AntiguedadCliente { get; set; }
        public decimal valorfacturacontado { get; set; }
        public decimal valorfacturacredito { get; set; }
    }
}
