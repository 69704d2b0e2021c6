/*
 * Code-behind for a user control that only loads its XAML markup and sets no data context of its
 * own, so its bindings use whatever data context it inherits.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.InvoiceRows
{
    /// <summary>
    /// Interaction logic for InvoiceRowsDynaSearchList.xaml
    /// </summary>
    public partial class InvoiceRowsDynaSearchList : UserControl
    {
        #region Constructors

        public InvoiceRowsDynaSearchList()
        {
            InitializeComponent();
        }

        #endregion Constructors
    }
}
