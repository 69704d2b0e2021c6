/*
 * Lists operations as ints with Ninguna at 0; the others follow by position, so Confirmar is 3 and
 * CambiarModalidadEntregaOrdenCompra is 18.
 */
namespace ERP.Constants.PurchaseManagement
{
	public enum PurchaseOrderTypeOperation : int
	{
		Ninguna = 0,
		Consultar,
		IniciarOrdenDeCompraEnProceso,
		Confirmar,
		ExportarPedidosAExcel,
		IniciarRecepcion,
		CompletarRecepcion,
		FacturarRemisionDeCompra,
		RemisionarPedidoDespachoDirecto,
		Imprimir,
		ExaminarDocumentos,
		DevolverAEstadoAnterior,
		MoverItemsAEstadoAnterior,
		MoverItemsAEstadoOrdenDeCompraEnProceso,
		MoverItemsConservandoEstadoActual,
		RetirarItemsYCancelarCompra,
		AgruparOrdenesDeCompra,
		ActualizarCostosOrdenCompra,
		/// <summary>
		/// The trailing comma is allowed; a member added after it gets 19.
		/// </summary>
		CambiarModalidadEntregaOrdenCompra,
	}
}
