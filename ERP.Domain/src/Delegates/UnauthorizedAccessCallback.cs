/*
 * Declares a callback that takes one object argument and returns nothing.
 */
namespace ERP.Domain.Delegates
{
	public delegate void UnauthorizedAccessCallback(object applicationFunctionalityViewModel);
}
