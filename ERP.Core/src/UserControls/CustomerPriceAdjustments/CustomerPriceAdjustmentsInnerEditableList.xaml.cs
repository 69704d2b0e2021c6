/*
 * Loads only its XAML and sets no DataContext, so its bindings use whatever the host element
 * supplies.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.CustomerPriceAdjustments;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CustomerPriceAdjustments
{
    public partial class CustomerPriceAdjustmentsInnerEditableList : UserControl, DynaUserControl
    {
        public CustomerPriceAdjustmentsInnerEditableList() =>
            InitializeComponent();
    }
}
