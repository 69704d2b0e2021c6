/*
 * Hosts the edit-declaration form. It builds a DeclarationsEditViewModel from the owning list view
 * model and the id of the declaration to edit.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Declarations;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Declarations
{
    public partial class DeclarationsEdit : UserControl, DynaUserControl
    {
        public DeclarationsEdit()
        {
            InitializeComponent();
        }

        public DeclarationsEdit(DeclarationsEditableListViewModel editableListViewModel, int declarationId)
        {
            DataContext = new DeclarationsEditViewModel(editableListViewModel, declarationId);
            InitializeComponent();
        }
    }
}
