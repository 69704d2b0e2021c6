/*
 * Bulk add form for product customer references; its only constructor requires a database
 * container and a BomModel.
 */
namespace ERP.Core.UserControls.ProductCustomerReferences
{
    using System.Windows.Controls;
    using ERP.Core.ViewModels;
    using ERP.Database;
    using ERP.Core.Models;

    public partial class ProductCustomerReferencesBulkAdd : System.Windows.Controls.UserControl, DynaUserControl
    {
        public ProductCustomerReferencesBulkAdd(ErpDatabaseContainer dbContext, BomModel model)
        {
            // The view model takes the model first and the container second, the reverse of this
            // constructor.
            this.DataContext = new ProductCustomerReferenceBulkAddViewModel(model, dbContext);
            this.InitializeComponent();
        }
    }
}
