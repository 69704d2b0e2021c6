/*
 * Binds a ProductTransactionChildrenViewModel built from a product transaction id, a map from each
 * TransactionTypeChildrenRule to per-row int-to-bool flags, and a database context, setting it
 * before InitializeComponent. With no parameterless constructor, XAML cannot instantiate this
 * control.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.ProductTransactionChildren
{
    /// <summary>
    /// Logica di interazione per ProductTransactionChildren.xaml
    /// </summary>
    public partial class ProductTransactionChildren : System.Windows.Controls.UserControl, DynaUserControl
    {
        public ProductTransactionChildren(int productTransactionId, Dictionary<TransactionTypeChildrenRule, Dictionary<int, bool>> rulesAndRows, ErpDatabaseContainer dbContext)
        {
            this.DataContext = new ProductTransactionChildrenViewModel(productTransactionId, rulesAndRows, dbContext);
            this.InitializeComponent();
        }
    }
}
