/*
 * WPF UserControl code-behind whose constructor only loads the control's XAML layout.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaSheetsOrders
{
    public partial class DynaSheetsOrderWindowActions : UserControl
    {
        public DynaSheetsOrderWindowActions() => InitializeComponent();
    }
}
