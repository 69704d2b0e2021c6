/*
 * Lists operations with Ninguna at 0, so MoverAPrefacturadoNuevamente is 4.
 */
namespace ERP.Constants.RecurringBilling
{
	public enum RecurrBillingManagerTypeOperation : int
	{
		Ninguna = 0,
		EnviarPrefacturaParaAprobacion,
		FacturarPrefactura,
		DesaprobarPrefactura,
		MoverAPrefacturadoNuevamente
	}
}
