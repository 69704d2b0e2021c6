/*
 * Holds one flat commission-detail row with the same sales, collection and goal fields as
 * ComisionDetalleReca_NoMap, plus clasedoc and vendedoresgrupo. It has no behavior: values are
 * only stored and read. Nearly all members are nullable, so an unfilled value reads as null. The
 * exceptions are AntiguedadCliente, valorfacturacontado and valorfacturacredito, which default to
 * zero.
 */
using System;



namespace ERP.Entities.NotMappedClasses
{
	public class ComisionDetalle_NoMapX
	{
		public string tercomiID { get; set; }
		public string tervendID { get; set; }
		public string nomtercomi { get; set; }
		public string nomvendedor { get; set; }
		public string tipocomision { get; set; }

		public int? reglaID { get; set; }

		public string tipo { get; set; }
		public string numero { get; set; }
		public DateTime? fecha { get; set; }
		public string articuloID { get; set; }
		public string nomart { get; set; }
		public decimal? cantidad { get; set; }
		public decimal? vrunit { get; set; }
		/// <summary>
		/// clasedoc has no counterpart in ComisionDetalleReca_NoMap.
		/// </summary>
		public string clasedoc { get; set; }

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
		public long? idreg { get; set; }

		public DateTime? fechafactura { get; set; }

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
		/// <summary>
		/// vendedoresgrupo is a nullable int and also has no counterpart in
		/// ComisionDetalleReca_NoMap.
		/// </summary>
		public int? vendedoresgrupo { get; set; }
		public string formula { get; set; }
		public decimal? pdto { get; set; }
		public string listprecioID { get; set; }
		/// <summary>
		/// Non-nullable, as in the sibling type, so an unset value reads as zero, not null.
		/// </summary>
		public int AntiguedadCliente { get; set; }
		public decimal valorfacturacontado { get; set; }
		public decimal valorfacturacredito { get; set; }
	}
}
