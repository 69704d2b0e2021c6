/*
 * WPF control for adding an attachment type, backed by an AttachmentTypeAddViewModel built from
 * the owning list view model and the model passed in.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.AttachmentTypes
{
    /// <summary>
    /// Logica di interazione per AttachmentTypeAdd.xaml
    /// </summary>
    public partial class AttachmentTypeAdd : UserControl, SolmelioUserControl
    {
        public AttachmentTypeAdd() => InitializeComponent();

        public AttachmentTypeAdd(AttachmentTypesEditableListViewModel editableListViewModel, AttachmentTypeModel model)
        {
            // Set before InitializeComponent, so the XAML bindings resolve against it.
            DataContext = new AttachmentTypeAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }

    }
}
