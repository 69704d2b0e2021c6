/*
 * Shows one product's code and current stock, read once while the control is built. The code comes
 * from a short-lived database context, the stock from ProductTransactionHelpers, and the control
 * is its own DataContext.
 */
using System.Linq;
using System.Windows.Controls;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.UserControls.ProductStocks
{
    /// <summary>
    /// The stock of one product: its code and its current stock.
    /// </summary>
    public partial class ProductStockView : UserControl
    {
        public ProductStockView(int productId)
        {
            InitializeComponent();

            ProductId = productId;
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // FirstOrDefault leaves the code null when no product has this id.
                ProductCode = dbContext.Products.Where(x => x.Id == productId).Select(x => x.Code).FirstOrDefault();
            }
            CurrentStock = ProductTransactionHelpers.GetProductCurrentStock(productId, null);
            DataContext = this;
        }

        public int ProductId { get; }

        public string ProductCode { get; }

        public decimal CurrentStock { get; }
    }
}
