/*
 * Builds a report of third-party stock, each line being one product lot. CreateReport loads
 * non-deleted movements whose transaction type is a third-party load or unload, filtered by the
 * optional customer and product. It groups them by product and then by lot, and works out opening
 * stock, loads, unloads, closing stock and billed value in the main unit, KG and M2. The results
 * land in ModelsList and in a dynamic list built on the UI dispatcher, and the Excel export reads
 * ModelsList. Picking a customer narrows the product search to products with a BOM for that
 * customer. A validation tick re-evaluates both commands.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductTransactionRowsReports;
using ERP.Core.UserControls.ProductTransactionRowsReports.DynamicLists;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
    public class AvailableBilledStockReportViewModel
        : BaseReportViewModel<ABSProductTransactionRowModel, ProductTransactionRow>
    {
        #region Private members

        private ProductsSearchListViewModel _productsSearchListViewModel;
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        private int? _productId;
        private int? _customerId;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private DelegateCommand _createReportCommand;

        #endregion

        #region Public members

        /// <summary>
        /// Created on first access with the owning Window. Later reads return the same instance
        /// unless it is replaced through the setter.
        /// </summary>
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                }
                return _productsSearchListViewModel;
            }
            set => _productsSearchListViewModel = value;
        }

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                    // Selecting a customer first clears every where-expression on the product
                    // search, not only the customer one. It then re-adds a filter for products
                    // having a BOM with that customer. A null selection leaves the product search
                    // unfiltered before it is refiltered.
                    _customersSearchListViewModel.OnSelectedModelChanged = (model) =>
                    {
                        ProductsSearchListViewModel.Paginator.QueryBuilder.WhereExpressions.Clear();
                        if (model?.Entity?.Id != null)
                        {
                            ProductsSearchListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => x.Boms.Any(x => x.CustomerId == model.Entity.Id));
                        }
                        ProductsSearchListViewModel.Filter();

                    };
                }
                return _customersSearchListViewModel;
            }
            set => _customersSearchListViewModel = value;
        }

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {

                    // The product picker writes into ProductId and reads it back through these
                    // delegates. A null ProductId is reported to the picker as 0. There is no
                    // setter, so the lazily created instance is kept.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(null, null, null, null,
                                                                                                                                                                                value =>
                                                                                                                                                                                {
                                                                                                                                                                                    ProductId = value;
                                                                                                                                                                                },
                                                                                                                                                                                () =>
                                                                                                                                                                                {
                                                                                                                                                                                    return ProductId ?? default(int);
                                                                                                                                                                                });
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        /// <summary>
        /// Null means no product filter in CreateReport; raises change notification for bindings.
        /// </summary>
        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Null means no customer filter in CreateReport.
        /// </summary>
        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged();
            }
        }

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // A start date later than the current EndDate is stored as null rather than kept.
                // With EndDate on the 10th, setting the 12th leaves StartDate null.
                _startDate = EndDate == null || value <= EndDate ? value : null;
                NotifyPropertyChanged();
            }
        }

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // Mirror rule: an end date earlier than StartDate is stored as null, so a non-null
                // range is never inverted.
                _endDate = StartDate == null || value >= StartDate ? value : null;
                NotifyPropertyChanged();
            }
        }

        public DelegateCommand CreateReportCommand
        {
            get
            {
                if (_createReportCommand == null)
                {
                    // Execution and availability go through the base CreateReport/CanCreateReport.
                    // OnValidationTickElapsed periodically re-queries availability.
                    _createReportCommand = new DelegateCommand(
                        param => CreateReport(),
                        param => CanCreateReport());
                }
                return _createReportCommand;
            }
        }


        #endregion

        #region Constructors

        public AvailableBilledStockReportViewModel()
        {

        }

        #endregion

        #region Public methods

        /// <summary>
        /// Holds the last built report. CanExportExcel and ExportExcel read it, and CreateReport
        /// replaces it wholesale.
        /// </summary>
        public List<ABSProductTransactionRowModel> ModelsList
        {
            get => _modelsList;
            set
            {
                _modelsList = value;
                NotifyPropertyChanged();
            }
        }
        private List<ABSProductTransactionRowModel> _modelsList;

        public override void CreateReport()
        {
            // Drops the displayed list and shows a wait cursor before the rebuild. The cursor is
            // reset on the dispatcher at the end.
            DynamicList = null;
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            StartReport();
            // The transaction type ids come from settings. Only these two treatments are loaded,
            // and later sums treat any row that is not a load as an unload.
            int tpLoadId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeThirdPartyTreatments:ThirdPartyLoad");
            int tpUnloadId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeThirdPartyTreatments:ThirdPartyUnload");
            // Filters run in the database. The includes load every navigation used by the lot key,
            // ProductionOrderRowString and the unit conversions, because the rows are untracked
            // and grouped in memory after ToList.
            var check = DbContext.ProductTransactionRows
                                                                .Where(x => !x.IsDeleted)
                                                                .Where(x => (x.ProductTransaction.TransactionType.ThirdPartyTreatmentId == tpLoadId || x.ProductTransaction.TransactionType.ThirdPartyTreatmentId == tpUnloadId))
                                                                .Where(x => CustomerId.HasValue ? x.ProductTransaction.CustomerId == CustomerId : true)
                                                                .Where(x => ProductId.HasValue ? x.ProductId == ProductId : true)
                                                                .Include("ProductCategory")
                                                                .Include("Product.ProductCategory")
                                                                .Include("Product.ProductGroup")
                                                                .Include("MainMeasureUnit")
                                                                .Include("AlternativeMeasureUnit")
                                                                .Include("ProductTransaction.Customer")
                                                                .Include("ProductTransaction.Supplier")
                                                                .Include("ProductTransaction.Machine")
                                                                .Include("ProductTransaction.Deposit")
                                                                .Include("ProductTransaction.TransactionType")
                                                                .Include("ProductionOrderRow.Order")
                                                                .Include("Delivery.SalesOrderRow.Order.ProductionOrderRows")
                                                                .AsNoTracking()
                                                                .ToList()
                                                                .GroupBy(x => x.ProductId);

            ModelsList = new List<ABSProductTransactionRowModel> { };
            // Each outer group holds all movements of one product.
            foreach (var studentGroup in check)
            {
                // The lot key is the row's own production order row. Failing that, a delivery on a
                // locked sales order maps to the non-deleted production order row with the same
                // row number. All other rows, and deliveries whose locked order has no such row,
                // share lot 0.
                var lotGroup = studentGroup.GroupBy(x => x.ProductionOrderRowId != null ? x.ProductionOrderRowId : x.DeliveryId != null && x.Delivery.SalesOrderRow.Order.IsLocked ? (x.Delivery.SalesOrderRow.Order.ProductionOrderRows.FirstOrDefault(xx => xx.RowNumber == x.Delivery.SalesOrderRow.RowNumber && !xx.IsDeleted)?.Id ?? 0) : 0);

                foreach (var lot in lotGroup)
                {
                    // The lot's first row becomes the model entity. Its main measure unit and
                    // product drive every conversion for the lot.
                    var model = new ABSProductTransactionRowModel(lot.ElementAt(0));
                    // Looked up again for every lot. First throws if no KG unit, or none coded MQ,
                    // M2 or SQM, exists.
                    var KG = DbContext.MeasureUnits.First(x => x.Code == "KG");
                    var M2 = DbContext.MeasureUnits.First(x => x.Code == "MQ" || x.Code == "M2" || x.Code == "SQM");

                    // The opening stock covers movements dated before the start date, while Load
                    // and Unload include that date, so each movement is counted once.
                    // With no start date the opening stock is 0. Example: a load
                    // of 100 and an unload of 30, both before the start date, give 70.
                    model.InitialStock = lot.Where(x => StartDate != null && x.ProductTransaction.DocumentDate < StartDate).Sum(x => x.ProductTransaction.TransactionType.ThirdPartyTreatmentId == tpLoadId ? Math.Abs(x.MainQuantity) : -Math.Abs(x.MainQuantity));
                    model.InitialStockKG = MeasureUnitModel.Convert(model.Entity.MainMeasureUnit, KG, model.Entity.Product, model.InitialStock);
                    model.InitialStockM2 = MeasureUnitModel.Convert(model.Entity.MainMeasureUnit, M2, model.Entity.Product, model.InitialStock);

                    // Load sums absolute quantities of load rows whose document date falls in the
                    // inclusive StartDate–EndDate range. A missing bound is open.
                    model.Load = lot.Where(x => x.ProductTransaction.TransactionType.ThirdPartyTreatmentId == tpLoadId)
                                        .Where(x => StartDate == null ? true : x.ProductTransaction.DocumentDate >= StartDate)
                                        .Where(x => EndDate == null ? true : x.ProductTransaction.DocumentDate <= EndDate)
                                        .Sum(x => Math.Abs(x.MainQuantity));
                    model.LoadKG = MeasureUnitModel.Convert(model.Entity.MainMeasureUnit, KG, model.Entity.Product, model.Load);
                    model.LoadM2 = MeasureUnitModel.Convert(model.Entity.MainMeasureUnit, M2, model.Entity.Product, model.Load);

                    // Unload uses the same inclusive range over unload rows. Quantities are taken
                    // as absolute values whatever their stored sign.
                    model.Unload = lot.Where(x => x.ProductTransaction.TransactionType.ThirdPartyTreatmentId == tpUnloadId)
                                        .Where(x => StartDate == null ? true : x.ProductTransaction.DocumentDate >= StartDate)
                                        .Where(x => EndDate == null ? true : x.ProductTransaction.DocumentDate <= EndDate)
                                        .Sum(x => Math.Abs(x.MainQuantity));
                    model.UnloadKG = MeasureUnitModel.Convert(model.Entity.MainMeasureUnit, KG, model.Entity.Product, model.Unload);
                    model.UnloadM2 = MeasureUnitModel.Convert(model.Entity.MainMeasureUnit, M2, model.Entity.Product, model.Unload);

                    // Closing stock counts every movement up to EndDate, including those before
                    // StartDate, with loads positive and unloads negative. Taking opening 70 from
                    // the earlier example, then a load of 50 and an unload of 20 in range, gives
                    // 100, which matches InitialStock + Load − Unload.
                    model.FinalStock = lot.Where(x => EndDate == null ? true : x.ProductTransaction.DocumentDate <= EndDate).Sum(x => x.ProductTransaction.TransactionType.ThirdPartyTreatmentId == tpLoadId ? Math.Abs(x.MainQuantity) : -Math.Abs(x.MainQuantity));
                    model.FinalStockKG = MeasureUnitModel.Convert(model.Entity.MainMeasureUnit, KG, model.Entity.Product, model.FinalStock);
                    model.FinalStockM2 = MeasureUnitModel.Convert(model.Entity.MainMeasureUnit, M2, model.Entity.Product, model.FinalStock);

                    // Each row's sale price, fetched by a separate query, is multiplied by its
                    // signed quantity. A load of 10 and an unload of 4, both priced 5, give 30.
                    model.BilledStockValue = lot.Where(x => EndDate == null ? true : x.ProductTransaction.DocumentDate <= EndDate).Sum(x => ABSProductTransactionRowModel.GetSalePrice(x.Id, DbContext) * (x.ProductTransaction.TransactionType.ThirdPartyTreatmentId == tpLoadId ? Math.Abs(x.MainQuantity) : -Math.Abs(x.MainQuantity)));
                    model.UnitN = model.Entity.MainMeasureUnit;
                    model.UnitKG = KG;
                    model.UnitM2 = M2;
                    ModelsList.Add(model);

                }
            }
            // The control is built on the UI dispatcher because this method may run off the UI
            // thread. Export availability is refreshed only once the new ModelsList is in place.
            StopReport();
            Application.Current.Dispatcher.Invoke(() =>
            {
                DynamicList = new AvailableBilledStockReportDynamicList() { DataContext = ModelsList };
                ExportExcelCommand.RaiseCanExecuteChanged();
                System.Windows.Input.Mouse.OverrideCursor = null;
            });
        }


        public override bool CanExportExcel()
        {
            // False both before the first report and when the report produced no lots.
            return ModelsList?.Any() == true;
        }

        public override async void ExportExcel()
        {
            // The export view model receives the current ModelsList, so it exports the last report
            // built.
            var win = new DynaExportWindow(new AvailableBilledStockReportExportViewModel(ModelsList));
            WindowsManager.OpenWindowDialog(win, Window, "EXPORT EXCEL");
        }


        /// <summary>
        /// Both can-execute refreshes are marshalled to the UI thread, since command state drives
        /// bound controls.
        /// </summary>
        public override async System.Threading.Tasks.Task OnValidationTickElapsed()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CreateReportCommand.RaiseCanExecuteChanged();
            });
            Application.Current.Dispatcher.Invoke(() =>
            {
                ExportExcelCommand.RaiseCanExecuteChanged();
            });
        }
        #endregion
    }
}
