/*
 * Code-behind for the edit-transport-area control, whose view model receives the editable list
 * view model and a numeric id.
 */
using System.Windows.Controls; 
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.TransportAreas
{
    /// <summary>
    /// Interaction logic for TransportAreaEdit.xaml
    /// </summary>
    public partial class TransportAreaEdit : UserControl, DynaUserControl
    {
        public TransportAreaEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The id arrives under the parameter name wasteReasonId and is passed unchanged to
        /// TransportAreaEditViewModel as its second argument.
        /// </summary>
        public TransportAreaEdit(TransportAreasEditableListViewModel editableListViewModel, System.Int32 wasteReasonId)
        {
            DataContext = new TransportAreaEditViewModel(editableListViewModel, wasteReasonId);

            InitializeComponent();
        }
       
    }
}
