/*
 * Code-behind that only builds the XAML view; this code sets no DataContext of its own.
 */
#region Usings

using System.Windows.Controls;

#endregion

namespace ERP.Core.UserControls.PurchaseQuotes
{
    public partial class PurchaseRequestsAndRequirementsViewLists : UserControl
    {
        #region Constructors

        public PurchaseRequestsAndRequirementsViewLists()
            => InitializeComponent();

        #endregion
    }
}
