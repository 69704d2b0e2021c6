/*
 * Page view model with no state or behaviour beyond its base class.
 */
using Fennetix.Common.MVVM;

namespace ERP.Sales.Mobile.ViewModels
{
    public class DiagnosticsExceptionTestViewModel : ViewModelBase<ApplicationPages>
    {
        public DiagnosticsExceptionTestViewModel()
        {
        }
    }
}
