/*
 * Code-behind for the prototype list. One constructor takes a view model from the caller, so one
 * instance can be reused. The other creates a new one.
 */
using ERP.Core.ViewModels.Prototypes;

namespace ERP.Core.UserControls.Prototypes
{
    /// <summary>
    /// Interaction logic for PrototypesViewList.xaml
    /// </summary>
    public partial class PrototypesViewList
    {
        public PrototypesViewList(PrototypesViewListViewModel prototypesViewListViewModel)
        {
            DataContext = prototypesViewListViewModel;
            InitializeComponent();
        }

        public PrototypesViewList()
        {
            DataContext = new PrototypesViewListViewModel();
            InitializeComponent();
        }
    }
}
