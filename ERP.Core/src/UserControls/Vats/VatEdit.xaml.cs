/*
 * Code-behind for a form that edits a VAT entry, named by id and paired with the VAT list's view
 * model in its edit view model.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Vats
{
    /// <summary>
    /// Lógica de interacción para VatEdit.xaml
    /// </summary>
    public partial class VatEdit : UserControl, DynaUserControl
    {
        public VatEdit()
        {
            InitializeComponent();
        }

        public VatEdit(VatsEditableListViewModel editableListViewModel, int vatId)
        {
            DataContext = new VatEditViewModel(editableListViewModel, vatId);
            InitializeComponent();
        }
    }
}
