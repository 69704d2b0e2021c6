/*
 * Builds a spreadsheet of the products returned by ProductModel.GetDisalignedProducts, filtered by
 * the product group, category and product picked in a nested selector view model. ExportCommand
 * runs Export, which starts the report and runs the query and the spreadsheet export on a worker
 * thread, pushing percentage progress into Progress. It then tries to open the produced file and
 * sets DynamicList on the UI thread. Errors are traced and shown in a message box, and StopReport
 * runs after either outcome.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.UserControls.ProductsReports.DynamicList;
using ERP.Database;
using ERP.Domain;
using ERP.Core.Interfaces;

namespace ERP.Core.ViewModels
{
    public class DisalignedProductsReportViewModel : BaseReportViewModel<ProductModel, Product>
    {
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        private int? _productGroupId;
        private int? _productId;
        private int? _productCategoryId;
        private int? _productionOrderRowId;
        private int _results;
        private decimal _progress;
        private DelegateCommand _exportCommand;

        /// <summary>
        /// The selector is created on first access and reads and writes the three filter properties
        /// through these delegates; its getters receive 0 when a filter is null.
        /// </summary>
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel => _productGroupsProductCategoriesViewModel ?? (_productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
        value => { ProductGroupId = value; },
        () => ProductGroupId.GetValueOrDefault(),
        value => { ProductCategoryId = value; },
        () => ProductCategoryId.GetValueOrDefault(),
        value => { ProductId = value; },
        () => ProductId.GetValueOrDefault(),
        false, true, true, true));

        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        public int? ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set
            {
                _productionOrderRowId = value;
                NotifyPropertyChanged(nameof(ProductionOrderRowId));
            }
        }

        public int Results
        {
            // An unset or zero Results reads as 20, and the getter stores that default in the
            // field without raising a change notification; for example, after Results = 0 the next
            // read returns 20.
            get { return _results == 0 ? _results = 20 : _results; }
            set
            {
                _results = value;
                NotifyPropertyChanged(nameof(Results));
            }
        }

        public decimal Progress
        {
            get { return _progress; }
            set
            {
                _progress = value;
                NotifyPropertyChanged(nameof(Progress));
            }
        }

        public DelegateCommand ExportCommand
        {
            // CanExport depends on IsBuildingReport, and the command only re-checks it when
            // RaiseCanExecuteChanged is called, which is why Export calls it after both
            // StartReport and StopReport.
            get => _exportCommand ?? (_exportCommand = new DelegateCommand(
                       param => Export(),
                       param => CanExport()));
        }

        public DisalignedProductsReportViewModel()
        { }

        private bool CanExport()
        {
            return !IsBuildingReport;
        }

        private async Task Export()
        {
            try
            {
                StartReport();
                ExportCommand.RaiseCanExecuteChanged();

                await Task.Run(() =>
                {
                    Progress = 0;

                    using (var entities = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The callback scales its argument by 100, so a reported 0.25 becomes 25
                        // in Progress; the filter properties are read here on the worker thread.
                        var productIds = ProductModel.GetDisalignedProducts(null, param => { Progress = param * 100; }, ProductGroupId, ProductId, ProductCategoryId);
                        var filePath = ProductModel.GetDisalignedProductsXls(productIds, Results);

                        try
                        {
                            // Launching the file is best effort: any failure is swallowed so the
                            // dynamic list below is still built.
                            Process.Start(filePath);
                        }
                        catch
                        {
                            // ignored
                        }

                        // DynamicList is a UI element, so it is created through the dispatcher
                        // rather than on the worker thread.
                        Application.Current.Dispatcher.Invoke(() => { DynamicList = new DisalignedProductsReportDynamicList { DataContext = this }; });
                    }
                });
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                MessageBox.Show(ex.Message);
            }

            // Reached after both success and a caught exception, so the report is stopped and the
            // command re-evaluated either way.
            StopReport();
            ExportCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Empty; the report is only produced through ExportCommand.
        /// </summary>
        public override void CreateReport()
        {
        }
    }
}
