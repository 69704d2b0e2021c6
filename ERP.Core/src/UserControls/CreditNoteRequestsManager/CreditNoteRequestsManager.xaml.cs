/*
 * Manager screen for credit note requests; it creates its own view model on construction and binds
 * it before loading the XAML.
 */
namespace ERP.Core.UserControls.CreditNoteRequestsManager
{
    using System.Windows.Controls;
    using ERP.Core.ViewModels.CreditNoteRequests;

    public partial class CreditNoteRequestsManager : UserControl
    {
        public CreditNoteRequestsManager()
        {
            this.DataContext = new CreditNoteRequestsManagerViewModel();

            this.InitializeComponent();
        }
    }
}
