/*
 * Hosts the credit note reason list; the constructor gives each instance its own list view model,
 * passing true to it, before loading the XAML.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.CreditNoteReasons
{
    /// <summary>
    /// Interaction logic for CreditNoteReasonsEditableList.xaml
    /// </summary>
    public partial class CreditNoteReasonsEditableList : UserControl, DynaUserControl
    {
        public CreditNoteReasonsEditableList()
        {
            this.DataContext = new CreditNoteReasonsEditableListViewModel(true);

            InitializeComponent();
        }
    }
}
