/*
 * Edits one customer mark-up. The owning list's view model, the model and the mark-up type build
 * the DataContext, which is set before InitializeComponent so the XAML bindings find it.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.CustomerMarkUps
{
    /// <summary>
    /// Interaction logic for CustomerMarkUpEdit.xaml.
    /// </summary>
    public partial class CustomerMarkUpEdit : UserControl, DynaUserControl
    {
        public CustomerMarkUpEdit(CustomerMarkUpsInnerEditableListViewModel editableListViewModel, CustomerMarkUpModel model, MarkUpType markUpType)
        {
            this.DataContext = new CustomerMarkUpEditViewModel(editableListViewModel, model, markUpType);
            InitializeComponent();
        }
    }
}
