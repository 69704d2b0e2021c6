/*
 * Attachment type list control that builds its own editable list view model and sets it as
 * DataContext before InitializeComponent.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.AttachmentTypes
{
    public partial class AttachmentTypesEditableList : UserControl, SolmelioUserControl
    {
        public AttachmentTypesEditableList()
        {
            DataContext = new AttachmentTypesEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
