/*
 * Code-behind for a form that edits a transport type; unlike the add form it receives only the
 * type's id, which it hands, with the list's view model, to the edit view model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TransportTypes
{
    /// <summary>
    /// Lógica de interacción para TransportTypeEdit.xaml
    /// </summary>
    public partial class TransportTypeEdit : UserControl, DynaUserControl
    {
        public TransportTypeEdit()
        {
            InitializeComponent();
        }

        public TransportTypeEdit(TransportTypesEditableListViewModel editableListViewModel, int transportTypeId)
        {
            DataContext = new TransportTypeEditViewModel(editableListViewModel, transportTypeId);
            InitializeComponent();
        }
    }
}
