/*
 * Code-behind for a user control that implements DynaUserControl. The parameterless constructor
 * only loads the markup. The other builds a MachineReadingEditViewModel from the owning inner
 * editable list view model and the entity model being edited.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.MachineReadings
{
    /// <summary>
    /// Interação lógica para MachineReadingEdit.xaml
    /// </summary>
    public partial class MachineReadingEdit : UserControl, DynaUserControl
    {
        public MachineReadingEdit()
        {
            InitializeComponent();
        }

        public MachineReadingEdit(ViewModels.BaseInnerEditableListViewModel<Models.MachineReadingModel, Database.MachineReading> innerEditableListViewModel, Models.MachineReadingModel entityModel)
        {
            // The view model is set before InitializeComponent so that markup bindings resolve
            // against it.
            this.DataContext = new ViewModels.MachineReadingEditViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }
    }
}
