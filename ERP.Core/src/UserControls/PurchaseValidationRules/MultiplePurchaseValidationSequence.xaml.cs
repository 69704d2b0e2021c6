/*
 * Builds the control from its markup.
 */
using ERP.Core.ViewModels.SalesCatalogRows;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseValidationRules
{
    public partial class MultiplePurchaseValidationSequence : UserControl
    {
        public MultiplePurchaseValidationSequence()
        {
            // No DataContext is set before this call, so the bindings need a source set outside
            // this constructor.
            InitializeComponent();
        }
    }
}
