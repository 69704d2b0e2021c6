/*
 * Result row mixing nullable and non-nullable members. The non-nullable ones read 0 or
 * DateTime.MinValue when not assigned, so a missing value cannot be told apart from a real zero.
 */
namespace ERP.Entities.Results
{
    public class PedidoConAgotados_Result
    {
        /// <summary>
        /// Fecha is non-nullable, unlike FechaRutero further down, which may be null.
        /// </summary>
        public DateTime Fecha { get; set; }
        public string? NombreCiudad { get; set; }
        public string? Tipo { get; set; }
        /// <summary>
        /// Numero is int? here, while RecaudoComi_Result holds its numero as string.
        /// </summary>
        public int? Numero { get; set; }
        public string? marcaID { get; set; }
        public string? Marca { get; set; }
        public string? lineaID { get; set; }
        public string? Linea { get; set; }
        public string? grupoID { get; set; }
        public string? Grupo { get; set; }
        public string? articuloID { get; set; }
        public string? Detalle { get; set; }
        /// <summary>
        /// CantidadPedida, CantidadEnviada and CantidadFaltante are separate settable values.
        /// Nothing in the class derives one from the others, so whoever fills the row must keep
        /// them consistent.
        /// </summary>
        public decimal? CantidadPedida { get; set; }
        public decimal? CantidadEnviada { get; set; }
        public decimal? CantidadFaltante { get; set; }
        public decimal ValorUnitario { get; set; }
        public decimal? ValorTotalFaltante { get; set; }
        public decimal? ValorTotal { get; set; }
        public decimal ValorCostoTotal { get; set; }
        public decimal? Disponible { get; set; }
        public string? EstadoPedido { get; set; }
        public string? terceroID1 { get; set; }
        public string? NombreTercero { get; set; }
        public string? tarivaID { get; set; }
        public decimal piva { get; set; }
        public int? Rutero { get; set; }
        public DateTime? FechaRutero { get; set; }
        public int documentID { get; set; }
        public decimal ValorDescuento { get; set; }
        public decimal ValorIva { get; set; }
        public decimal ValorPrecio { get; set; }
        public decimal ValorImpoconsumo { get; set; }
    }
}
