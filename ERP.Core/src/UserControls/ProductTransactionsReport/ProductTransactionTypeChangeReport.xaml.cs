/*
 * Code-behind for a product transaction type change report control that only loads its XAML, so
 * any data context must come from whoever hosts the control.
 */
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

using Infralution.Localization.Wpf;

using System.Data.Entity.Core.EntityClient;
using Database = ERP.Database;

using Domain = ERP.Domain;
using ERP.Core.Data;
using ERP.Core.UserControls.Styles.Components.Grids;

namespace ERP.Core.UserControls.ProductTransactionsReport
{
    public partial class ProductTransactionTypeChangeReport : UserControl, DynaUserControl
    {
        /// <summary>
        /// Parameterless constructor; no DataContext is set here.
        /// </summary>
        public ProductTransactionTypeChangeReport()
        {
            InitializeComponent();
        }
    }
}
