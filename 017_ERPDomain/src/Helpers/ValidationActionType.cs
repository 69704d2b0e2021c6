using ERP.Domain.Utilities;

namespace ERP.Domain.Helpers
{
	/// <summary>
	/// Outcome of a validation request, including when validation is not enabled.
	/// </summary>
	public enum ValidationActionType
	{
		Validated,
		AlreadyValidated,
		Rejected,
		Notified,
		NotEnabled,
		None
	}
}
