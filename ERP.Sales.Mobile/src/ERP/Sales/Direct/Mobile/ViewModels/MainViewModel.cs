/*
 * A view model with no state and an empty constructor.
 */
using Fennetix.Common.MVVM;

namespace ERP.Sales.Direct.Mobile.ViewModels
{
    public class MainViewModel : ViewModelBase
    {
        public MainViewModel()
        {
        }

    }
}
