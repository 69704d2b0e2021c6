/*
 * Diagnostics menu entry, typed by its option enum and image code.
 */
using Fennetix.Common.MVVM;

namespace ERP.Sales.Mobile.ViewModels
{
    public class DiagnosticsMenuItemViewModel : MenuItemViewModelBase<DiagnosticsMenuOptions, AppImages>
    {
        public DiagnosticsMenuItemViewModel()
        {

        }
    }
}
