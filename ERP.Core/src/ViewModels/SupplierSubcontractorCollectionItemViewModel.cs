/*
 * Shows, for one supplier, the product transaction rows of its subcontractor load and unload
 * transactions. Two transaction-type ids are read from app settings when the object is built. Each
 * list property, on first read, fetches rows for one id through GetSubcontractorModels, wraps each
 * in a row view model and caches the result. The query keeps undeleted rows that are not tied to a
 * production order row or a linked row. The row's transaction type must carry the given
 * subcontractor treatment id, and its transaction must belong to this supplier.
 */
using System.Collections.Generic;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain.Components;
using System.Linq;
using System.Data.Entity;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class SupplierSubcontractorCollectionItemViewModel : BaseCollectionItemViewModel<SupplierModel, Supplier>
    {
        /// <summary>
        /// Read once per instance; each is compared with TransactionType.SubcontractorTreatmentId
        /// to tell load rows from unload rows.
        /// </summary>
        private int _subcontractorLoadId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubcontractorLoad");
        private int _subcontractorUnloadId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubcontractorUnLoad");

        private List<SubcontractorProductTransactionRowCollectionItemViewModel> _subcontractorLoadCollectionItemsListViewModel;
        public List<SubcontractorProductTransactionRowCollectionItemViewModel> SubcontractorLoadCollectionItemsListViewModel
        {
            get
            {
                // The list is cached after the first read, so rows stored later appear only in a
                // new instance of this view model.
                if (_subcontractorLoadCollectionItemsListViewModel == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Each ProductTransactionRow is wrapped first in a
                        // ProductTransactionRowModel, then in a row view model that is given this
                        // window and the context opened above.
                        _subcontractorLoadCollectionItemsListViewModel = GetSubcontractorModels(_subcontractorLoadId).Select(x => new SubcontractorProductTransactionRowCollectionItemViewModel(new ProductTransactionRowModel(x), window: Window, dbContext: dbContext)).ToList();
                    }
                }

                return _subcontractorLoadCollectionItemsListViewModel;
            }
        }

        private List<SubcontractorProductTransactionRowCollectionItemViewModel> _subcontractorUnloadCollectionItemsListViewModel;
        public List<SubcontractorProductTransactionRowCollectionItemViewModel> SubcontractorUnloadCollectionItemsListViewModel
        {
            get
            {
                if (_subcontractorUnloadCollectionItemsListViewModel == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _subcontractorUnloadCollectionItemsListViewModel = GetSubcontractorModels(_subcontractorUnloadId).Select(x => new SubcontractorProductTransactionRowCollectionItemViewModel(new ProductTransactionRowModel(x), window: Window, dbContext: dbContext)).ToList();
                    }
                }

                return _subcontractorUnloadCollectionItemsListViewModel;
            }
        }

        public List<ProductTransactionRow> GetSubcontractorModels(int subcontractorId)
        {
            // Opens its own context, separate from the one in the calling getter, and disposes it
            // before returning the list.
            using (var productTransactionRowModel = new ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // These paths are eager-loaded so the transaction, its type, the product, its
                // group and the main measure unit can be read after this context is disposed.
                List<string> includeList = new List<string>{"ProductTransaction", "ProductTransaction.TransactionType", "Product", "Product.ProductGroup", "MainMeasureUnit"};

                // AsQueryable gives an IQueryable variable that each Include result can be
                // assigned back to.
                var filteredProductTransactionRow = productTransactionRowModel.ProductTransactionRows.AsQueryable();

                foreach (var include in includeList)
                {
                    filteredProductTransactionRow = filteredProductTransactionRow.Include(include);
                }

                // Example of the order: two rows on transactions with the same document date come
                // out in creation-date order.
                filteredProductTransactionRow = filteredProductTransactionRow
                    .Where(x => x.ProductionOrderRowId == null && x.LinkedProductTransactionRowId == null && x.IsDeleted == false && x.ProductTransaction.TransactionType.SubcontractorTreatmentId == subcontractorId && x.ProductTransaction.SupplierId == Model.Entity.Id)
                    .OrderBy(x => x.ProductTransaction.DocumentDate)
                    .ThenBy(x => x.CreationDate);

                return filteredProductTransactionRow.ToList();
            }
        }
        /// <summary>
        /// Passes the model, window and context straight to the base collection item.
        /// </summary>
        public SupplierSubcontractorCollectionItemViewModel(SupplierModel model, DynaWindow window, ErpDatabaseContainer dbContext) : base(model, window, dbContext)
        {
        }

    }
}
