/*
 * Code-behind for an order rows attachments user control; its constructor only loads the XAML
 * markup.
 */
using System.Windows.Controls;
using System.Runtime.CompilerServices;

namespace ERP.Core.UserControls.OrderRowsViews
{
    public partial class OrderRowsAttachments : UserControl
    {
        #region Constructors

        public OrderRowsAttachments()
        {
            InitializeComponent();
        }

        #endregion
    }
}
