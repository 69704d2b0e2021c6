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
		None,
		Close,

		// The same outcomes under the names the purchase validation uses.
		Validate = Validated,
		Reject = Rejected,
		Notify = Notified,
		ACTION_TYPE_1 = AlreadyValidated,
		ACTION_TYPE_4 = NotEnabled
	}
}
