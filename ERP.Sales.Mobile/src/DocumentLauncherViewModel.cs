/*
 * Declares an empty view model class with no members or behaviour.
 */
using Fennetix.Common.MVVM;

namespace ERP.Sales.Mobile
{
    public class DocumentLauncherViewModel
    {
    }
}
