/*
 * Backs a list of production order rows. The constructor builds a paginated query over DbSet that
 * includes each row's Order and sorts on Id. Filter turns the fields of BaseFilterModel into
 * predicates before rebuilding the list. The first read of FilterModel wires PropertyChanged on
 * BaseFilterModel and on the inner filter entity to a handler that invokes a callback set to
 * Filter, so editing any filter field re-runs the query. Export renders the selected row to a PDF
 * using the template whose type name is "OrderStatus" and opens the file; CanDelete always returns
 * false.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Data.Entity;
using ERP.Core.ViewModels.Dialogs;
using MahApps.Metro.Controls.Dialogs;
using System.Linq;
using System.Windows;
using MahApps.Metro.Controls;
using ERP.Core.Interfaces;
using ERP.Database;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Sorter;
using ERP.Domain.Components.Paginator;
using System.Windows.Forms;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Interfaces;
using System.Diagnostics;
using ERP.Core.Utils;
using ERP.Domain.Interfaces.Models;
using ERP.Domain.Utilities;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;

namespace ERP.Core.ViewModels
{
    public class ProductionOrderRowsEditableListViewModel : BaseEditableListViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {
        /// <summary>
        /// The backing field is created on first read when null, so assigning null makes the next
        /// read produce a new, empty ProductionOrderRowFilterModel.
        /// </summary>
        private ProductionOrderRowFilterModel _baseFilterModel;
        public ProductionOrderRowFilterModel BaseFilterModel { get { return _baseFilterModel ?? (_baseFilterModel = new ProductionOrderRowFilterModel()); } set { _baseFilterModel = value; NotifyPropertyChanged(nameof(BaseFilterModel)); } }

        private IFilterModel<ProductionOrderRow, IGenericTable<ITableField>> _filterModel;
        public override IFilterModel<ProductionOrderRow, IGenericTable<ITableField>> FilterModel
        {
            get
            {
                // Wiring happens only when _filterModel is null. Handlers are attached to
                // BaseFilterModel and to the inner FilterModel.Entity, and the callback is pointed
                // at Filter. Reading BaseFilterModel here also creates it if it is null.
                if (_filterModel == null)
                {
                    BaseFilterModel.PropertyChanged += OnPropertyChanged;

                    _filterModel = BaseFilterModel.FilterModel;
                    _filterModel.Entity.PropertyChanged += OnPropertyChanged;
                    _filterModel.OnFilterCallback = (() => { Filter(); });
                }
                return _filterModel;
            }
            set { _filterModel = value; NotifyPropertyChanged(nameof(FilterModel)); }
        }

        void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The sender and the property name are ignored, so any property change on either
            // source triggers a full Filter pass.
            _filterModel.OnFilterCallback();
        }

        public override void ClearFilter(object param)
        {
            // Setting both backing fields to null makes the lazy getters build a fresh filter
            // model and redo the wiring when they are next read.
            FilterModel = null;
            BaseFilterModel = null;
            IsFiltering = false;
            NotifyPropertyChanged(nameof(FilterModel));
            NotifyPropertyChanged(nameof(BaseFilterModel));
            _filterModel.OnFilterCallback();
            // Reading BaseFilterModel here creates the new instance, which then gets the handler
            // attached.
            BaseFilterModel.PropertyChanged += OnPropertyChanged;
        }

        #region Commands

        private DelegateCommand _viewCommand;
        private DelegateCommand _viewBomAttachmentsCommand;
        private DelegateCommand _exportCommand;
        /// <summary>
        /// Each command is created on first access. Each casts its parameter with as, so a
        /// parameter of any other type reaches the handler as null.
        /// </summary>
        public DelegateCommand ViewCommand
        {
            get { return _viewCommand ?? (_viewCommand = new DelegateCommand((param) => View(param as ProductionOrderRowModel), (param) => CanView(param as ProductionOrderRowModel))); }
        }
        public DelegateCommand ViewBomAttachmentsCommand
        {
            get { return _viewBomAttachmentsCommand ?? (_viewBomAttachmentsCommand = new DelegateCommand((param) => ViewBomAttachments(param as ProductionOrderRowModel), (param) => CanViewBomAttachments(param as ProductionOrderRowModel))); }
        }
        public DelegateCommand ExportCommand
        {
            get { return _exportCommand ?? (_exportCommand = new DelegateCommand((param) => Export(param as ProductionOrderRowModel), (param) => CanExport(param as ProductionOrderRowModel))); }
        }

        #endregion
        #region BACKEND
        /// <summary>
        /// Initializes a new instance of the <see cref="ProductionOrderRowsEditableListViewModel" /> class.
        /// </summary>
        /// <param name="shouldPaginate">Should the list be paginated</param>
        public ProductionOrderRowsEditableListViewModel(bool shouldPaginate = true)
            : base(shouldPaginate)
        {
            var queryBuilder = new QueryBuilder<ProductionOrderRow>(DbSet);
            // The always-true condition admits every row. Order is also included by default;
            // Filter's date and customer predicates go through x.Order.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            queryBuilder.DefaultIncludes.Add(nameof(ProductionOrderRow.Order));
            var sorter = new Sorter<ProductionOrderRow>(new List<SortableField<ProductionOrderRow>>()
            {
                new SortableField<ProductionOrderRow>(entity => entity.Id, 1)
            });

            // Only the sorter is given; the other paginator settings are left at their defaults.
            Paginator = new Paginator<ProductionOrderRow>(queryBuilder, sorter: sorter);
        }

        #endregion
        #region IEditableListViewModel Interface
        /// <summary>
        /// Builds the specified model from a database entity
        /// </summary>
        /// <param name="entity">The database entity</param>
        /// <returns></returns>
        public override ProductionOrderRowModel ModelBuilder(ProductionOrderRow entity)
        {
            return new ProductionOrderRowModel(entity);
        }
        /// <summary>
        /// Add Method
        /// </summary>
        /// <param name="param"></param>
        public override void Add(object param)
        {
        }

        public override void Edit(ProductionOrderRowModel model)
        {
        }

        private bool CanExport(ProductionOrderRowModel productionOrderRowModel)
        {
            return true;
        }

        private async void Export(ProductionOrderRowModel productionOrderRowModel)
        {
            // An indeterminate progress dialog is shown on the main window while the export runs.
            var loader = await DialogManager.ShowProgressAsync(System.Windows.Application.Current.MainWindow as MetroWindow, String.Empty, String.Empty);
            loader.SetIndeterminate();

            var productionOrderRowPdfExporter = new PdfExporter<ProductionOrderRow>
            {
                DataSource = productionOrderRowModel
            };

            // The template is the first PdfTemplates row whose type item is named "OrderStatus";
            // FirstOrDefault yields null when none matches.
            var pdfTemplate = App.DatabaseContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "OrderStatus");
            var pdfTemplateModel = new PdfTemplateModel(pdfTemplate);

            string generatedFilePath;
            // Only the export call is inside the try. On an exception, the progress dialog is
            // closed, the exception message is shown in a dialog, and the method returns before
            // any file is opened.
            try
            {
                generatedFilePath = await Exporter.ExportTask(productionOrderRowPdfExporter, pdfTemplateModel, null, null, new Progress<int>(), false, true);
            }
            catch (Exception ex)
            {
                await loader.CloseAsync();
                await DialogManager.ShowMessageAsync(System.Windows.Application.Current.MainWindow as MetroWindow, String.Empty, ex.Message);
                return;
            }

            await loader.CloseAsync();

            // Process.Start hands the generated path to the shell, which opens the file with its
            // associated application.
            Process.Start(generatedFilePath);
        }

        private bool CanView(ProductionOrderRowModel ProductionOrderRowModel)
        {
            // A row can be viewed only when it is non-null and at least one non-deleted
            // ProductionOrderRowRoutingStatus points to its entity Id; each call queries the
            // database.
            return ProductionOrderRowModel != null && App.DatabaseContext.ProductionOrderRowRoutingStatus.Any(x => x.ProductionOrderRowId == ProductionOrderRowModel.Entity.Id && !x.IsDeleted);
        }

        private void View(object param)
        {           
        }

        public override bool CanDelete(ProductionOrderRowModel model)
        {
            // Deletion is always refused for this list.
            return false;
        }

        public override void Delete(ProductionOrderRowModel model)
        {
        }
        /// <summary>
        /// Filter Method
        /// </summary>
        public override void Filter()
        {
            Paginator.QueryBuilder.ResetDefaults();
            var whereExpressions = new List<Expression<Func<ProductionOrderRow, bool>>>();
            var includes = new List<Expression<Func<ProductionOrderRow, object>>>();
            Page startingPage = null;

            // IsFiltering is reset here and set back to true by each criterion that adds a
            // predicate, so it ends true only when at least one filter field is in use.
            IsFiltering = false;

            // ProductionTransactionsUntilDate and EndDate each add their own upper bound on
            // Order.Date; when both are set, both predicates are passed.
            if (BaseFilterModel.ProductionTransactionsUntilDate != null)
            {
                // The predicates reach BaseFilterModel through this rather than copying its
                // values. They therefore read whatever the filter model holds when the expression
                // is evaluated.
                whereExpressions.Add(x => x.Order.Date <= BaseFilterModel.ProductionTransactionsUntilDate);
                IsFiltering = true;
            }

            if (BaseFilterModel.StartDate != null)
            {
                whereExpressions.Add(x => x.Order.Date >= BaseFilterModel.StartDate);
                IsFiltering = true;
            }
            if (BaseFilterModel.EndDate != null)
            {
                whereExpressions.Add(x => x.Order.Date <= BaseFilterModel.EndDate);
                IsFiltering = true;
            }
            // Id criteria apply only when IsNullOrZero returns false for the value.
            if (!BaseFilterModel.ProductId.IsNullOrZero())
            {
                whereExpressions.Add(x => x.ProductId == BaseFilterModel.ProductId);
                IsFiltering = true;
            }
            if (!BaseFilterModel.ProductGroupId.IsNullOrZero())
            {
                whereExpressions.Add(x => x.Product.ProductGroupId == BaseFilterModel.ProductGroupId);
                IsFiltering = true;
            }
            if (!BaseFilterModel.ProductCategoryId.IsNullOrZero())
            {
                whereExpressions.Add(x => x.Product.ProductCategoryId == BaseFilterModel.ProductCategoryId);
                IsFiltering = true;
            }
            if (!BaseFilterModel.CustomerId.IsNullOrZero())
            {
                whereExpressions.Add(x => x.Order.CustomerId == BaseFilterModel.CustomerId);
                IsFiltering = true;
            }
            if (!BaseFilterModel.DepositId.IsNullOrZero())
            {
                // A row is kept when any of its non-deleted ProductTransactionRows belongs to a
                // transaction on the chosen deposit. The deposit type criterion below works the
                // same way through Deposit.DepositTypeId.
                whereExpressions.Add(x => x.ProductTransactionRows.Any(x => x.ProductTransaction.DepositId == BaseFilterModel.DepositId && !x.IsDeleted));
                IsFiltering = true;
            }
            if (!BaseFilterModel.DepositTypeId.IsNullOrZero())
            {
                whereExpressions.Add(x => x.ProductTransactionRows.Any(x => x.ProductTransaction.Deposit.DepositTypeId == BaseFilterModel.DepositTypeId && !x.IsDeleted));
                IsFiltering = true;
            }

            // Only an active filter passes Page.FirstPage; otherwise startingPage stays null.
            if (IsFiltering)
            {
                startingPage = Page.FirstPage;
            }


            BuildListAsync((ProductionOrderRow ProductionOrderOrderRow) => { return new ProductionOrderRowModel(ProductionOrderOrderRow); }, startingPage, whereExpressions);
        }

        /// <summary>
        /// Changes Page
        /// </summary>
        /// <param name="page">The page number</param>
        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        /// <summary>
        /// Sorts List
        /// </summary>
        /// <param name="sortableField"></param>
        public override void Sort(SortableField<ProductionOrderRow> sortableField)
        {
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            // The sort direction is updated first, then the list is rebuilt with no page argument.
            BuildListAsync(ModelBuilder);
        }

        public bool CanViewBomAttachments(ProductionOrderRowModel productionOrderRowModel)
        {
            return true;
        }

        public void ViewBomAttachments(ProductionOrderRowModel productionOrderRowModel)
        {
        }
        #endregion
    }
}
