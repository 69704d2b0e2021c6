/*
 * Code-behind for an actions control that only loads its XAML markup and sets no data context of
 * its own, so its bindings use whatever data context it inherits.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.LiteOrders
{
    /// <summary>
    /// Interaction logic for LiteOrdersEditableListActions.xaml
    /// </summary>
    public partial class LiteOrdersEditableListActions : UserControl
    {
        #region Constructors

        public LiteOrdersEditableListActions()
        {
            InitializeComponent();
        }

        #endregion Constructors
    }
}
