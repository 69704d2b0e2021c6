/*
 * Item view for one entry in a collection of production order rows; the constructor only loads the
 * XAML and sets no DataContext, so the parent or the caller provides it.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Core.Windows;
using ERP.Database;
using ERP.Domain.Components;
using DynaGrid = ERP.Core.UserControls.Styles.Components.Grids.DynaGrid;

namespace ERP.Core.UserControls.CasesOrders.Sections.RowDetails.ProductionOrderRows
{
    /// <summary>
    /// Logica di interazione per ProductionOrderRowCollectionItem.xaml
    /// </summary>
    public partial class ProductionOrderRowCollectionItem : UserControl
    {
        public ProductionOrderRowCollectionItem()
        {
            InitializeComponent();
        }
    }
}
