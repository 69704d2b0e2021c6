using ERP.Domain.Utilities;

namespace ERP.Domain.Helpers
{
	/// <summary>
	/// Whether a follow-up is needed: none, closing, or performing an action.
	/// </summary>
	public enum RequiredActionType
	{
		None,
		Close,
		Perform,
		Log,

		// Performing the action needs no further step: the callers call it a confirmation.
		Confirm = Perform,
		RequiredActionType_2 = Perform
	}
}
