using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.UserControls.CasesOrders.Sections.RowDetails.ProductionOrderRows.Dialogs;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Core.Windows;
using ERP.Core.Windows.Pages.SaleablesEditing;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Repositories.Warehouse;
using DynaGrid = ERP.Core.UserControls.Styles.Components.Grids.DynaGrid;

namespace ERP.Core.UserControls.CasesOrders.Sections.RowDetails.ProductionOrderRows
{
    /// <summary>
    /// Logica di interazione per ProductionOrderRowCollectionItem.xaml
    /// </summary>
    public partial class ProductionOrderRowCollectionItem : UserControl
    {
        /// <summary>
        /// Only initializes the XAML; all data comes through the inherited DataContext.
        /// </summary>
        public ProductionOrderRowCollectionItem()
        {
            InitializeComponent();
        }
    }
}
