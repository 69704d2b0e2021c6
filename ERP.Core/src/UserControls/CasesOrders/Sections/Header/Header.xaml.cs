using System.Windows.Controls;

namespace ERP.Core.UserControls.CasesOrders.Sections.Header
{
    /// <summary>
    /// Interaction logic for Header.xaml
    /// </summary>
    public partial class Header : UserControl, DynaUserControl
    {
        /// <summary>
        /// Code-behind for the order header section; its content and bindings are defined in XAML.
        /// </summary>
        public Header()
        {
            InitializeComponent();
        }
    }
}
