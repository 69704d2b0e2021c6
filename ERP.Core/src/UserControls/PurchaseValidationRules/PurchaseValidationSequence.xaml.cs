/*
 * Builds the control from its markup, with no DataContext assigned in code.
 */
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseValidationRules
{
    public partial class PurchaseValidationSequence : UserControl
    {
        public PurchaseValidationSequence()
        {
            InitializeComponent();
        }
    }
}
