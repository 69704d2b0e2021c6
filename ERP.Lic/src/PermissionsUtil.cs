/*
 * Declares an empty public class with no members or behavior.
 */
using ERP.Entities.Mobile;
namespace ERP.Lic
{
    public class PermissionsUtil
    {
    }
}
