using System.Linq;
using System.Threading.Tasks;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CustomersDestinations;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels.CustomersDestinations
{
    /// <summary>
    /// Quick-search list of the customers' destinations (one row per customer-destination link).
    /// A picker only: destinations are added and edited from their customer.
    /// </summary>
    public class CustomersDestinationsDynaSearchListViewModel : BaseDynaSearchListViewModel<CustomerDestinationDynaSearchItem>
    {
        private CustomersDestinationsDynaSearchFilterViewModel _filterViewModel;

        public CustomersDestinationsDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow)
        {
        }

        public CustomersDestinationsDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
        {
        }

        public override BaseDynaSearchFilterViewModel<CustomerDestinationDynaSearchItem> FilterViewModel
        {
            get
            {
                if (_filterViewModel == null)
                    _filterViewModel = new CustomersDestinationsDynaSearchFilterViewModel(BuildList);
                return _filterViewModel;
            }
        }

        public override bool CanAdd(object param)
        {
            return false;
        }

        public override bool CanOpenWindow(CustomerDestinationDynaSearchItem searchItem)
        {
            return false;
        }

        public override DynaSearchListWindow GetSearchListWindow()
        {
            return new DynaSearchListWindow(new CustomerDestinationsDynaSearchList { DataContext = this });
        }

        public override void Add(object param)
        {
        }

        /// <summary>
        /// Opens the search and waits for it to close; the destination of the row then selected,
        /// or 0 when none was chosen.
        /// </summary>
        public async Task<int> SelectDestinationItem()
        {
            var id = await SelectItem();
            return id == 0 ? 0 : SelectedModel?.DestinationId ?? 0;
        }
    }
}
