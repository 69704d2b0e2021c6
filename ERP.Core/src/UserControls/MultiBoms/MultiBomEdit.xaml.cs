/*
 * WPF control for editing one MultiBom picked by id; the second constructor hands that id and the
 * editable list view model to a new MultiBomEditViewModel, which becomes DataContext.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.BomsViews;

using System.Windows.Controls;

namespace ERP.Core.UserControls.MultiBoms
{
    /// <summary>
    /// Interaction logic for MultiBomEdit.xaml
    /// </summary>
    public partial class MultiBomEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext here; the control inherits its parent's.
        /// </summary>
        public MultiBomEdit(BomsViewLinkedMultiBomsViewModel bomsViewLinkedMultiBomsViewModel)
        {
            InitializeComponent();
        }

        public MultiBomEdit(MultiBomsEditableListViewModel editableListViewModel, int MultiBomId)
        {
            // Assigned before InitializeComponent so bindings in the XAML see this view model when
            // they are created.
            DataContext = new MultiBomEditViewModel(editableListViewModel, MultiBomId);
            InitializeComponent();
        }
    }
}
