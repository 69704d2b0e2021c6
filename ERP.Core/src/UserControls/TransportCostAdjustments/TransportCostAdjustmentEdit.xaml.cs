/*
 * Edit form for a transport cost adjustment that passes the inner list's view model and the model
 * to TransportCostAdjustmentEditViewModel.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;
using ERP.Core.Models;

namespace ERP.Core.UserControls.TransportCostAdjustments
{
    public partial class TransportCostAdjustmentEdit : UserControl, DynaUserControl
    {
        public TransportCostAdjustmentEdit()
        {
            InitializeComponent();
        }

        public TransportCostAdjustmentEdit(TransportCostAdjustmentsInnerEditableListViewModel innerEditableListViewModel, TransportCostAdjustmentModel model)
        {
            // Created before InitializeComponent so the XAML binds to it while loading.
            DataContext = new TransportCostAdjustmentEditViewModel(innerEditableListViewModel, model);
            InitializeComponent();
        }
    }
}
