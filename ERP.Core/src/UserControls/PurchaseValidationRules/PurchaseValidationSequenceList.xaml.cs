/*
 * Builds the list control from its markup. The constructor assigns no DataContext, so the binding
 * source must be set outside it.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ERP.Core.UserControls.PurchaseValidationRules
{
    public partial class PurchaseValidationSequenceList : UserControl
    {
        public PurchaseValidationSequenceList()
        {
            InitializeComponent();
        }
    }
}
