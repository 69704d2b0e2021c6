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
		Perform
	}
}
