/*
 * The edit form for one anilox type, found by its id, with the parent editable list's view model
 * passed through to its own view model.
 */
using ERP.Core.ViewModels.AniloxTypes;
using System.Windows.Controls;

namespace ERP.Core.UserControls.AniloxTypes
{
    public partial class AniloxTypeEdit : UserControl, DynaUserControl
    {
        public AniloxTypeEdit(AniloxTypesEditableListViewModel editableListViewModel, int aniloxId)
        {
            this.DataContext = new AniloxTypeEditViewModel(editableListViewModel, aniloxId);
            this.InitializeComponent();
        }
    }
}
