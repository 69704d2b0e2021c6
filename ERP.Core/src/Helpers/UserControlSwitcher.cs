/*
 * Declares an internal class with no members and no behavior.
 */
namespace ERP.Core.Helpers
{
    class UserControlSwitcher
    {
    }
}
