/*
 * Edit form for one delivery mode, chosen by id; the editable list view model and that id go into
 * a DeliveryModeEditViewModel, which becomes DataContext.
 */
using System.Windows.Controls;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DeliveryModes
{
    /// <summary>
    /// Interaction logic for DeliveryModeEdit.xaml
    /// </summary>
    public partial class DeliveryModeEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset, so the XAML bindings stay empty unless a DataContext is
        /// assigned or inherited from outside.
        /// </summary>
        public DeliveryModeEdit()
        {
            InitializeComponent();
        }

        public DeliveryModeEdit(DeliveryModesEditableListViewModel editableListViewModel, int deliveryModeId)
        {
            DataContext = new DeliveryModeEditViewModel(editableListViewModel, deliveryModeId);

            InitializeComponent();
        }
    }
}
