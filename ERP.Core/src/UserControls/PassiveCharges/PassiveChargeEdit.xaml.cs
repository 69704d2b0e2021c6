/*
 * Code-behind for the passive charge edit form, built only from an inner editable list view model
 * and the entity model being edited.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.PassiveCharges
{
    /// <summary>
    /// Interaction logic for PassiveChargeEdit.xaml
    /// </summary>
    public partial class PassiveChargeEdit : UserControl, DynaUserControl
    {
        public PassiveChargeEdit(BaseInnerEditableListViewModel<Core.Models.PassiveChargeModel, Database.PassiveCharge> innerEditableListViewModel, Core.Models.PassiveChargeModel entityModel)
        {
            // Both arguments go to PassiveChargeEditViewModel, which is set as DataContext before
            // the XAML is loaded.
            this.DataContext = new PassiveChargeEditViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }
    }
}
