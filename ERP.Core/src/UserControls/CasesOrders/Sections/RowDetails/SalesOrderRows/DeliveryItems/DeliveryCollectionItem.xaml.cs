/*
 * Item view for one delivery in a sales order row's delivery collection; the constructor only
 * loads the XAML, so the DataContext comes from the parent or the caller.
 */
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.CasesOrders.Sections.RowDetails.SalesOrderRows.DeliveryItems
{
    /// <summary>
    /// Logica di interazione per DeliveryCollectionItem.xaml
    /// </summary>
    public partial class DeliveryCollectionItem : UserControl
    {
        public DeliveryCollectionItem()
        {
            InitializeComponent();
        }
    }
}
