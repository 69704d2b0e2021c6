/*
 * Code-behind for an order recap actions user control; its constructor only loads the XAML markup.
 */
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace ERP.Core.UserControls.OrderRecap
{
    public partial class OrderRecapWindowsActions : UserControl
    {
        #region Constructors

        public OrderRecapWindowsActions()
        {
            InitializeComponent();
        }

        #endregion
    }
}
