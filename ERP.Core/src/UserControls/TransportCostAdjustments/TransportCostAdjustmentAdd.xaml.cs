/*
 * Add form for a transport cost adjustment that passes the inner list's view model and the new
 * model to TransportCostAdjustmentAddViewModel.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;
using ERP.Core.Models;

namespace ERP.Core.UserControls.TransportCostAdjustments
{
    public partial class TransportCostAdjustmentAdd : UserControl, DynaUserControl
    {
        public TransportCostAdjustmentAdd()
        {
            InitializeComponent();
        }

        public TransportCostAdjustmentAdd(TransportCostAdjustmentsInnerEditableListViewModel innerEditableListViewModel, TransportCostAdjustmentModel model)
        {
            // Created before InitializeComponent so the XAML binds to it while loading.
            DataContext = new TransportCostAdjustmentAddViewModel(innerEditableListViewModel, model);
            InitializeComponent();
        }
    }
}
