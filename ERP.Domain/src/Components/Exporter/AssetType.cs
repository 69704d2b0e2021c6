/*
 * Lists five asset kinds for export, valued 0 to 4 by position.
 */
namespace ERP.Domain.Components.Exporter
{
	public enum AssetType
	{
		Configs,
		Reports,
		Templates,
		Utilities,
		WMSAutoDocs
	}
}
