/*
 * Hosts the purchase limit edit form; given an id, it binds to a PurchaseLimitEditViewModel for
 * that record, otherwise DataContext is left to inheritance.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseLimits
{
    public partial class PurchaseLimitEdit : UserControl, DynaUserControl
    {
        public PurchaseLimitEdit()
        {
            InitializeComponent();
        }

        public PurchaseLimitEdit(int PurchaseLimitId)
        {
            DataContext = new PurchaseLimitEditViewModel(null, PurchaseLimitId);

            InitializeComponent();
        }
    }
}
