/*
 * Holds one product transaction row together with the records it was joined with: its transaction,
 * transaction type, supplier, product, group, category, measure unit and a customer name. The
 * constructor only stores what it is given, and the production order row view model reads these
 * fields to sum quantities and pick out rows to link.
 */
using ERP.Database;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels.ProductionOrderRowsSubcontractors
{
    public class ProductTransactionRowSubcontractorItem : BaseViewModel
    {
        public ProductTransaction ProductTransaction { get; set; }

        public TransactionType TransactionType { get; set; }

        public ProductTransactionRow ProductTransactionRow { get; set; }

        public Supplier Supplier { get; set; }

        public Product Product { get; set; }

        public ProductGroup ProductGroup { get; set; }

        public ProductCategory ProductCategory { get; set; }

        public MeasureUnit MeasureUnit { get; set; }

        public string CustomerReferenceName { get; set; }

        /// <summary>
        /// When true, the production order row view model leaves this row out of its load and
        /// unload quantity sums.
        /// </summary>
        public bool IsTrasformationSubcontractor { get; set; }

        /// <summary>
        /// The customerName argument is stored as CustomerReferenceName; no argument is checked for
        /// null.
        /// </summary>
        public ProductTransactionRowSubcontractorItem(ProductTransaction productTransaction, TransactionType transactionType, ProductTransactionRow productTransactionRow,
                                    Supplier supplier, Product product, ProductGroup productGroup, ProductCategory productCategory, MeasureUnit measureUnit, string customerName, bool isTrasformationSubcontractor)
        {
            ProductTransaction = productTransaction;
            TransactionType = transactionType;
            ProductTransactionRow = productTransactionRow;
            Supplier = supplier;
            Product = product;

            ProductGroup = productGroup;
            ProductCategory = productCategory;
            MeasureUnit = measureUnit;
            CustomerReferenceName = customerName;
            IsTrasformationSubcontractor = isTrasformationSubcontractor;
        }
    }
}
