using System.Windows.Controls;

namespace ERP.Core.UserControls.Suppliers
{
    public partial class SuppliersDynaSearchList : UserControl
    {
        /// <summary>
        /// Parameterless; the data context is supplied by the host.
        /// </summary>
        public SuppliersDynaSearchList()
        {
            InitializeComponent();
        }
    }
}
