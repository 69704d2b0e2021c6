/*
 * Code-behind for the passive charge add form, with a parameterless constructor and another that
 * builds its view model.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.PassiveCharges
{
    /// <summary>
    /// Interaction logic for PassiveChargeAdd.xaml
    /// </summary>
    public partial class PassiveChargeAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Loads only the XAML, leaving DataContext unset in code.
        /// </summary>
        public PassiveChargeAdd()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The inner editable list view model, typed over the passive charge model and database
        /// entity, and the entity model are passed to PassiveChargeAddViewModel before
        /// InitializeComponent.
        /// </summary>
        public PassiveChargeAdd(BaseInnerEditableListViewModel<Core.Models.PassiveChargeModel, Database.PassiveCharge> innerEditableListViewModel, Core.Models.PassiveChargeModel entityModel)
        {
            this.DataContext = new PassiveChargeAddViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }
    }
}
