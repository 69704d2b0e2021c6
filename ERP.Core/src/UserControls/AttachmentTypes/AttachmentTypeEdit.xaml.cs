/*
 * WPF control for editing the attachment type with the given id, backed by an
 * AttachmentTypeEditViewModel that also receives the owning list view model.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.AttachmentTypes
{
    /// <summary>
    /// Logica di interazione per AttachmentTypeEdit.xaml
    /// </summary>
    public partial class AttachmentTypeEdit : UserControl, SolmelioUserControl
    {
        /// <summary>
        /// This constructor creates no view model.
        /// </summary>
        public AttachmentTypeEdit() => InitializeComponent();

        public AttachmentTypeEdit(AttachmentTypesEditableListViewModel editableListViewModel, int attachmentTypeId)
        {
            DataContext = new AttachmentTypeEditViewModel(editableListViewModel, attachmentTypeId);
            InitializeComponent();
        }

    }
}
