/*
 * Code-behind for a user control that implements DynaUserControl. The parameterless constructor
 * only loads the markup. The other builds a MachineReadingAddViewModel from the owning inner
 * editable list view model and the entity model.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.MachineReadings
{
    /// <summary>
    /// Interação lógica para MachineReadingAdd.xaml
    /// </summary>
    public partial class MachineReadingAdd : UserControl, DynaUserControl
    {
        public MachineReadingAdd()
        {
            InitializeComponent();
        }

        public MachineReadingAdd(ViewModels.BaseInnerEditableListViewModel<Models.MachineReadingModel, Database.MachineReading> innerEditableListViewModel, Models.MachineReadingModel entityModel)
        {
            // The view model is set before InitializeComponent so that markup bindings resolve
            // against it.
            this.DataContext = new ViewModels.MachineReadingAddViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }
    }
}
