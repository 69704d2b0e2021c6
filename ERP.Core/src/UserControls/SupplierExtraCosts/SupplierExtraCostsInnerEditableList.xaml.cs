/*
 * Loads the supplier extra costs inner editable list markup and sets no DataContext, so bindings
 * use an inherited one.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.SupplierExtraCosts
{
    /// <summary>
    /// Interaction logic for SupplierExtraCostsInnerEditableList.xaml
    /// </summary>
    public partial class SupplierExtraCostsInnerEditableList : UserControl, DynaUserControl
    {
        public SupplierExtraCostsInnerEditableList()
        {
            InitializeComponent();
        }
    }
}
