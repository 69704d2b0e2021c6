using System.Windows.Controls;
using ERP.Core.BaseWindows.Styles.Components;
using ERP.Core.Models;
using ERP.Database;
using ERP.Core.Resources.Extensions;
using ERP.Core.ViewModels.Extensions;

namespace ERP.Core.UserControls.ProductTransactionRows
{
    /// <summary>
    /// Interaction logic for InboundProductTransactionRowsViewList.xaml
    /// </summary>
    public partial class InboundProductTransactionRowsViewList : UserControl, DynaUserControl
    {
        /// <summary>
        /// The view-only list binds to whatever DataContext the host provides.
        /// </summary>
        public InboundProductTransactionRowsViewList()
        {
            InitializeComponent();
        }
    }
}
