/*
 * Inner editable list of sales catalog row lots. It sets no DataContext, so one is inherited or
 * assigned elsewhere.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SalesCatalogRowLots
{
    public partial class SalesCatalogRowLotsInnerEditableList : UserControl, DynaUserControl
    {
        public SalesCatalogRowLotsInnerEditableList()
        {
            InitializeComponent();
        }
    }
}
