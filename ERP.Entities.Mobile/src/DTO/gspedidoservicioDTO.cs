/*
 * Carries one service-order line as a flat row: header strings such as numero, nomcliente,
 * direccion and geocoordenadas, several int and long keys, quantities, a total value, and two
 * pairs of date-time fields.
 */
using System;

namespace ERP.Entities.Mobile.DTO
{
    public class gspedidoservicioDTO
    {
        public long id { get; set; }
        public string numero { get; set; }
        public string nomcliente { get; set; }
        public string direccion { get; set; }
        public string telefono { get; set; }
        public string observacion { get; set; }
        public string geocoordenadas { get; set; }
        public int empresaID { get; set; }
        public int pedidoservicioID { get; set; }
        public int orden { get; set; }
        public long idexterno { get; set; }
        public int tipotransaccion { get; set; }
        public long objetoservicioID { get; set; }
        public long tareaservicioID { get; set; }
        public long categoriaproyectoID { get; set; }
        public string descripcion { get; set; }
        /// <summary>
        /// cantidad is an int while cantidadestimada is a decimal, so a fractional estimate such as
        /// 2.5 cannot go into cantidad without losing its fraction.
        /// </summary>
        public int cantidad { get; set; }
        public decimal cantidadestimada { get; set; }
        public decimal vrtotal { get; set; }
        /// <summary>
        /// All four DateTime fields are non-nullable, so an unset value reads as DateTime.MinValue
        /// rather than null, and a check for a missing time has to test for that value.
        /// </summary>
        public DateTime fechahorainicio { get; set; }
        public DateTime fechahorafinal { get; set; }
        public string articuloID { get; set; }
        public DateTime horaempezardespues { get; set; }
        public DateTime horaterminaantes { get; set; }
        public string trabajadorID { get; set; }
        public string tecero { get; set; }
        public long inventdimID { get; set; }
        public long relacionobjetoservicioID { get; set; }
    }
}
