/*
 * Shows information for a set of credit note requests, passing the given ids to a new view model
 * bound as DataContext before the XAML loads.
 */
namespace ERP.Core.UserControls.CreditNoteRequestManager
{
    using System.Collections.Generic;
    using System.Windows.Controls;
    using ERP.Core.ViewModels.BackInStockManager;

    public partial class CreditNoteRequestManagerInfos : UserControl
    {
        /// <summary>
        /// This is the only constructor, so callers must supply the ids.
        /// </summary>
        public CreditNoteRequestManagerInfos(List<int> creditNoteRequestIds)
        {
            this.DataContext = new CreditNoteRequestManagerInfosViewModel(creditNoteRequestIds);
            this.InitializeComponent();
        }
    }
}
