/*
 * Add form for a delivery mode, bound to a DeliveryModeAddViewModel built from the given editable
 * list view model and model.
 */
using System.Windows.Controls;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DeliveryModes
{
    /// <summary>
    /// Interaction logic for DeliveryModeAdd.xaml
    /// </summary>
    public partial class DeliveryModeAdd : UserControl, DynaUserControl
    {
        public DeliveryModeAdd()
        {
            InitializeComponent();
        }

        public DeliveryModeAdd(DeliveryModesEditableListViewModel editableListViewModel, DeliveryModeModel model)
        {
            // Set before InitializeComponent so the bindings created while the XAML loads resolve
            // against this view model from the start.
            DataContext = new DeliveryModeAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
