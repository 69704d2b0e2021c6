using ERP.Core.ViewModels.BackInStockManager;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.UserControls.BackInStockManager
{
    /// <summary>
    /// Interaction logic for BackInStockManagerInfos.xaml
    /// </summary>
    public partial class BackInStockManagerInfos : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BackInStockManagerInfos"/> class.
        /// </summary>
        public BackInStockManagerInfos(List<int> backInStockIds)
        {
            // The id list is handed to the view model as given, and it is assigned before
            // InitializeComponent so bindings resolve on load.
            this.DataContext = new BackInStockManagerInfosViewModel(backInStockIds);

            // Initialize component
            this.InitializeComponent();
        }
    }
}
