/*
 * Code-behind for a WPF search-list user control. It only loads its XAML and sets no DataContext,
 * so its bindings use the inherited one.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ERP.Core.UserControls.PurchaseRequests
{
    public partial class PurchaseRequestsDynaSearchList : System.Windows.Controls.UserControl
    {
        #region Constructor
        public PurchaseRequestsDynaSearchList()
        {
            InitializeComponent();
        }
        #endregion
    }
}
