/*
 * Builds a cost report of closed production order rows. CreateReport turns the customer filter,
 * the date range and the signed-in user's role into filter expressions. It then runs _performQuery
 * on a background task with a new database context, which yields one ProductionOrderRowCostModel
 * per row. The results go into ProductionOrderRowCostModels, and a dynamic list bound to them is
 * created on the UI thread. The wait cursor is set before the task starts and is cleared on the UI
 * thread whether the query succeeds or fails. Excel export is enabled only once that collection
 * holds lines.
 */
using ERP.Core.Components;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductionOrderRowsReports.DynamicLists;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using ERP.Domain.ComboBoxItems;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using MathExtensions = ERP.Domain.Utilities.MathExtensions.MathExtensions;

namespace ERP.Core.ViewModels
{ 
    public class ProductionOrderRowCostsReportViewModel : BaseReportViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {

        #region Properties **************************************************************************************

        /// <summary>
        /// Created on first read, passing the current Window, so the search list is not built until
        /// the view binds to it.
        /// </summary>
        CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }

                return _customersSearchListViewModel;
            }
            set { _customersSearchListViewModel = value; }
        }

        /// <summary>
        /// When the helper treats this as null or zero, CreateReport adds no customer filter.
        /// </summary>
        private int? _customerId;
        public int? CustomerId
        {
            get
            {
                return _customerId;
            }
            set
            {
                _customerId = value;
                NotifyPropertyChanged("CustomerId");
            }
        }

        private bool _orderDetail;
        public bool OrderDetail
        {
            get
            {
                return _orderDetail;
            }
            set
            {
                _orderDetail = value;
                NotifyPropertyChanged("OrderDetail");
            }
        }

        private bool _bomDetail;
        public bool BomDetail
        {
            get
            {
                return _bomDetail;
            }
            set
            {
                _bomDetail = value;
                NotifyPropertyChanged("BomDetail");
            }
        }

        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                // A start later than EndDate is stored as null, not kept. For example, with
                // EndDate on 10 March, setting 12 March leaves StartDate null. The EndDate == null
                // test is needed because a lifted comparison with a null operand is false.
                _startDate = (value <= EndDate || EndDate == null) ? value : null;
                NotifyPropertyChanged("StartDate");
            }
        }

        private DateTime? _endDate;
        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                // Mirrors StartDate: an end earlier than StartDate is stored as null. So the pair,
                // when both are set, always satisfies start <= end.
                _endDate = (value >= StartDate || StartDate == null) ? value : null;
                NotifyPropertyChanged("EndDate");
            }
        }

        #endregion Properties ************************************************************************************

        #region Costruttori **************************************************************************************

        public ProductionOrderRowCostsReportViewModel() : base() { }

        #endregion Costruttori ***********************************************************************************

        /// <summary>
        /// Assigned from the background task in CreateReport, so its change notification is raised
        /// off the UI thread.
        /// </summary>
        private ObservableCollection<ProductionOrderRowCostModel> _productionOrderRowCostModels;
        public ObservableCollection<ProductionOrderRowCostModel> ProductionOrderRowCostModels
        {
            get
            {
                return _productionOrderRowCostModels;
            }
            set
            {
                _productionOrderRowCostModels = value;
                NotifyPropertyChanged("ProductionOrderRowCostModels");
            }
        }

        #region Metodi ********************************************************************************************

        public override void CreateReport()
        {
            // Clears the previous list before the new query starts.
            DynamicList = null;
            Mouse.OverrideCursor = Cursors.Wait;

            StartReport();

            // Each expression is applied with its own Where, so every condition added below must
            // hold (logical AND).
            List<Expression<Func<ProductionOrderRow, bool>>> expressions = new List<Expression<Func<ProductionOrderRow, bool>>>()
            {
                x => !x.IsDeleted,
                x => x.IsClosed //Solo a commESSA CHIUSA
            };

            if (!MathExtensions.IsNullOrZero(CustomerId))
            {
                // The lambda reads CustomerId from this view model when Entity Framework
                // translates the query on the background task, not when the filter is added here.
                expressions.Add(x => x.Order.CustomerId == CustomerId);
            }

            // Both bounds are inclusive. With StartDate 1 March and EndDate 31 March, orders dated
            // on either day are kept.
            if (StartDate != null && (EndDate == null || StartDate <= EndDate))
            {
                expressions.Add(x => x.Order.Date >= StartDate);
            }

            if (EndDate != null && (StartDate == null || EndDate >= StartDate))
            {
                expressions.Add(x => x.Order.Date <= EndDate);
            }

            // Restricts the rows by role. A sales agent sees only customers where they are first
            // or second agent. A commercial sees customers where they hold any of the three
            // commercial slots. Other users get no extra filter.
            AuthenticationEntityModel authenticationEntity = new AuthenticationEntityModel(SessionHandler.GetAuthenticationEntity());
            if (authenticationEntity.PersonalInformationsEntity is SalesAgent agent)
            {
                expressions.Add(x => x.Order.Customer.SalesAgentId == agent.Id || x.Order.Customer.SalesAgent2Id == agent.Id);
            }

            if (authenticationEntity.PersonalInformationsEntity is Commercial commercial)
            {
                expressions.Add(x => x.Order.Customer.CommercialId == commercial.Id || x.Order.Customer.Commercial2Id == commercial.Id || x.Order.Customer.Commercial3Id == commercial.Id);
            }

            Task.Run(() =>
            {
                try
                {
                    using (ErpDatabaseContainer context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // _performQuery is a lazy iterator that runs further queries on context.
                        // It must be fully enumerated here, inside the using block, before the
                        // context is disposed.
                        ProductionOrderRowCostModels = new ObservableCollection<ProductionOrderRowCostModel>(_performQuery(context, expressions));
                        StopReport();
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            // The list is a WPF control, so it is created on the dispatcher
                            // thread.
                            DynamicList = new ProductionOrderRowCostsReportDynamicList() { DataContext = ProductionOrderRowCostModels };
                            // Makes the export buttons re-check CanExportExcel now that the
                            // collection is filled.
                            ExportExcelCommand.RaiseCanExecuteChanged();
                            ExportPdfCommand.RaiseCanExecuteChanged();
                            Mouse.OverrideCursor = null;
                        });
                    }
                }
                catch (Exception ex)
                {
                    // On failure, only the cursor is reset and the exception message shown;
                    // DynamicList stays null from the start of CreateReport.
                    StopReport();
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        Mouse.OverrideCursor = null;
                        MessageBox.Show(ex.Message);
                    });
                }
            });
        }

        /// <summary>
        /// One cost line per production order row the filters keep: its produced quantity, the
        /// corrugated sheets it used (their quantity and amount), what subcontractors produced for
        /// it, and the sales amount of all it produced at its sales order row's price.
        /// </summary>
        private IEnumerable<ProductionOrderRowCostModel> _performQuery(ErpDatabaseContainer context, List<Expression<Func<ProductionOrderRow, bool>>> expressions)
        {
            // Loads Customer and Product together with each row, because the yielded models and
            // the sort by customer code read them after the projection.
            IQueryable<ProductionOrderRow> query = context.ProductionOrderRows.Include(x => x.Order.Customer).Include(x => x.Product);
            foreach (var expression in expressions)
            {
                query = query.Where(expression);
            }

            // Both ids are copied to locals so the query below can send them as plain parameters.
            int corrugatedSheetId = ProductGroupProductTypes.CorrugatedSheet;
            int subcontractorProductionId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubContractorProduction");

            // Sheet rows are consumptions (negative MainQuantity) of products whose group material
            // is corrugated sheet. External rows are movements of the row's own product under the
            // configured subcontractor production treatment. The price comes from the sales order
            // row with the same order id and row number; a nullable cast makes a missing row give
            // null, not an error.
            var rows = query.Select(x => new
            {
                ProductionOrderRow = x,
                SheetRowIds = x.ProductTransactionRows
                    .Where(p => !p.IsDeleted && !p.ProductTransaction.IsDeleted && p.MainQuantity < 0 && p.Product.ProductGroup.Material.ProductTypeId == corrugatedSheetId)
                    .Select(p => p.Id),
                ExternalRowIds = x.ProductTransactionRows
                    .Where(p => !p.IsDeleted && !p.ProductTransaction.IsDeleted && p.ProductId == x.ProductId && p.ProductTransaction.TransactionType.SubcontractorTreatmentId == subcontractorProductionId)
                    .Select(p => p.Id),
                Price = context.SalesOrderRows.Where(s => !s.IsDeleted && s.SalesOrderId == x.ProductionOrderId && s.RowNumber == x.RowNumber).Select(s => (decimal?)s.Price).FirstOrDefault()
            }).ToList();

            // Sorting happens in memory. Rows without an order or customer get a null key and come
            // first.
            foreach (var row in rows.OrderBy(x => x.ProductionOrderRow.Order?.Customer?.Code))
            {
                // Each row's transaction rows are loaded again by id, costing two extra queries
                // per report line.
                var sheetRows = context.ProductTransactionRows.Where(p => row.SheetRowIds.Contains(p.Id)).ToList();
                var externalRows = context.ProductTransactionRows.Where(p => row.ExternalRowIds.Contains(p.Id)).ToList();
                // Absolute values are summed, so rows of -50 and 30 count as 80.
                decimal externalQuantity = externalRows.Sum(p => Math.Abs(p.MainQuantity));
                ProductionOrderRow productionOrderRow = row.ProductionOrderRow;

                yield return new ProductionOrderRowCostModel(
                    productionOrderRow.Order,
                    productionOrderRow,
                    productionOrderRow.Product,
                    productionOrderRow.Order?.Customer,
                    context.BomDetails.FirstOrDefault(x => x.Bom.ProductId == productionOrderRow.ProductId && !x.Bom.IsDeleted),
                    productionOrderRow.ProducedQuantity,
                    sheetRows.Sum(p => Math.Abs(ProductTransactionHelpers.GetRowAmount(p.Id, context))),
                    sheetRows.Sum(p => Math.Abs(p.MainQuantity)),
                    (productionOrderRow.ProducedQuantity + externalQuantity) * row.Price.GetValueOrDefault(),
                    externalRows.Sum(p => Math.Abs(ProductTransactionHelpers.GetRowAmount(p.Id, context))),
                    externalQuantity);
            }
        }

        public override bool CanExportExcel()
        {
            // Export is enabled only when the last report run produced at least one line.
            return ProductionOrderRowCostModels != null && ProductionOrderRowCostModels.Count > 0;
        }

        public async override void ExportExcel()
        {
            // The export view model receives the current collection, and the dialog opens owned by
            // this view model's Window.
            DynaExportWindow window = new DynaExportWindow(new ProductionOrderRowCostsReportExportViewModel(ProductionOrderRowCostModels));
            WindowsManager.OpenWindowDialog(window, Window, "EXPORT EXCEL");
        }

        #endregion Metodi *****************************************************************************************

    }

    /// <summary>
    /// One report line. It carries the source entities for display and the quantities and amounts
    /// computed in _performQuery.
    /// </summary>
    public class ProductionOrderRowCostModel : BaseModel<ProductionOrderRow, IGenericTable<ITableField>>
    {
        public ProductionOrderRow ProductionOrderRow { get; set; }
        public Product Product { get; set; }
        public Order Order { get; set; }
        public Customer Customer { get; set; }
        public BomDetail BomDetail { get; set; }
        public decimal ProducedQuantity { get; set; }
        public decimal NetSheetsAmount { get; set; }
        public decimal SheetsQuantity { get; set; }
        /// <summary>
        /// Holds the total sales amount computed by _performQuery, not a unit price.
        /// </summary>
        public decimal SalesPrice { get; set; }
        public decimal ExternalProducedNetAmount { get; set; }
        public decimal ExternalProducedQuantity { get; set; }

        public string Description
        {
            get
            {
                // Precedence is customer name, then document number, then product code. Reaching
                // the first branch requires Customer to be non-null.
                if (this.Order == null && this.Product == null) return this.Customer.Name1;
                if (this.Order != null) return this.FormattedDocumentNumber;
                if (this.Product != null) return this.Product.Code;
                return string.Empty;
            }
        }

        public string FormattedDocumentNumber
        {
            get
            {
                // Row numbers are shown one-based and two-digit, so document 123 with RowNumber 4
                // gives "123.05". A null row leaves "123.".
                return string.Format("{0}.{1:00}", this.Order?.DocumentNumber, this.ProductionOrderRow?.RowNumber + 1);
            }
        }

        public ProductionOrderRowCostModel()
        {
                
        }

        /// <summary>
        /// The parameter order differs from the property layout: customer comes before bomDetail,
        /// and salesPrice receives the computed sales amount.
        /// </summary>
        public ProductionOrderRowCostModel(
            Order order,
            ProductionOrderRow productionOrderRow,
            Product product,
            Customer customer,
            BomDetail bomDetail,
            decimal producedQuantity,
            decimal netSheetsAmount,
            decimal sheetsQuantity,
            decimal salesPrice,
            decimal externalProducedNetAmount,
            decimal externalProducedQuantity
        )
        {
            this.Order = order;
            this.ProductionOrderRow = productionOrderRow;
            this.Customer = customer;
            this.Product = product;
            this.BomDetail = bomDetail;
            this.ProducedQuantity = producedQuantity;
            this.NetSheetsAmount = netSheetsAmount;
            this.SheetsQuantity = sheetsQuantity;
            this.SalesPrice = salesPrice;
            this.ExternalProducedNetAmount = externalProducedNetAmount;
            this.ExternalProducedQuantity = externalProducedQuantity;
        }
    }
}
