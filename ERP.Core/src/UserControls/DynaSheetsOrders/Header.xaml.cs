using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaSheetsOrders
{
    public partial class Header : DynaUserControl
    {
        //Constructors ──────────────────────────────────────────────────────────────
        public Header() => InitializeComponent();
    }
}
