/*
 * Lists production order rows that still need material picking, lets the user tick rows across
 * pages, and opens picking edits and undocked copies of the list. The constructor sets up a
 * paginated query over production order rows, hooks the property-changed handler and runs Filter
 * once. Filter builds a fixed set of where-expressions from settings and database lookups, adds
 * the filter view model's expressions and the free-text search, and loads page one through
 * BuildListAsync. CheckedModels outlives page loads, and each finished load re-applies the tick
 * marks by entity Id. _printMaterialPicking exports and opens one PDF per product transaction.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.MaterialPickings;
using ERP.Database;
using System;
using System.Collections.ObjectModel;
using ERP.Domain;
using ERP.Domain.Components.Sorter;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using ERP.Domain.Components;
using ERP.Domain.Components.Queries;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Properties;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components.Exporter;
using System.Data.Entity.SqlServer;
using ERP.Domain.Utilities;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Represents the material picking list functionality view state.
    /// </summary>
    /// <seealso cref="BaseEditableListViewModel{ProductionOrderRowModel, ProductionOrderRow}" />
    public class MaterialPickingsEditableListViewModel : BaseEditableListViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {
        /// <summary>
        /// Backing field for CheckedModels, which creates it lazily, so it may be null until first
        /// read or after ClearSelections.
        /// </summary>
        private ObservableCollection<ProductionOrderRowModel> _checkedModels;

        /// <summary>
        /// Gets or sets the checked models.
        /// </summary>
        public ObservableCollection<ProductionOrderRowModel> CheckedModels
        {
            get
            {
                // Lazy creation means setting CheckedModels to null acts as a reset: the next read
                // returns a new empty collection.
                if (_checkedModels == null)
                {
                    _checkedModels = new ObservableCollection<ProductionOrderRowModel>();
                }

                return _checkedModels;
            }

            set
            {
                _checkedModels = value;
                // Only the setter raises a change; adding or removing items does not raise
                // CanClickButtons, so Check, Uncheck and ClearSelections raise it themselves.
                NotifyPropertyChanged(nameof(CheckedModels));
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can click buttons.
        /// </summary>
        public bool CanClickButtons => CheckedModels.Count != 0;

        /// <summary>
        /// The command is created on first read and then reused for this instance; a parameter that
        /// is not a ProductionOrderRowModel reaches Check and CanCheck as null through the as cast.
        /// </summary>
        private DelegateCommand _checkCommand;

        /// <summary>
        /// Gets the check command.
        /// </summary>
        public DelegateCommand CheckCommand
        {
            get
            {
                if (_checkCommand == null)
                {
                    _checkCommand = new DelegateCommand(
                        param => Check(param as ProductionOrderRowModel),
                        param => CanCheck(param as ProductionOrderRowModel));
                }

                return _checkCommand;
            }
        }

        /// <summary>
        /// Created on first read like CheckCommand; the parameter is cast with as, so any other
        /// type arrives as null.
        /// </summary>
        private DelegateCommand _uncheckCommand;

        /// <summary>
        /// Gets the uncheck command.
        /// </summary>
        public DelegateCommand UncheckCommand
        {
            get
            {
                if (_uncheckCommand == null)
                {
                    _uncheckCommand = new DelegateCommand(
                        param => Uncheck(param as ProductionOrderRowModel),
                        param => CanUncheck(param as ProductionOrderRowModel));
                }

                return _uncheckCommand;
            }
        }

        /// <summary>
        /// Created on first read and then reused; the parameter is ignored by both delegates.
        /// </summary>
        private DelegateCommand _createProductTransactionsCommand;

        /// <summary>
        /// Gets the create product transactions command.
        /// </summary>
        public DelegateCommand CreateProductTransactionsCommand
        {
            get
            {
                if (_createProductTransactionsCommand == null)
                {
                    _createProductTransactionsCommand = new DelegateCommand(param => CreateProductTransactions(), param => CanCreateProductTransactions());
                }

                return _createProductTransactionsCommand;
            }
        }

        /// <summary>
        /// Created on first read and then reused; the parameter is ignored by both delegates.
        /// </summary>
        private DelegateCommand _clearSelectionsCommand;

        /// <summary>
        /// Gets the clear selections command.
        /// </summary>
        public DelegateCommand ClearSelectionsCommand
        {
            get
            {
                if (_clearSelectionsCommand == null)
                {
                    _clearSelectionsCommand = new DelegateCommand(param => ClearSelections(), param => CanClearSelections());
                }

                return _clearSelectionsCommand;
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="MaterialPickingsEditableListViewModel" /> class.
        /// </summary>
        public MaterialPickingsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The filter view model gets a callback into Filter, so it can run the query again.
            FilterViewModel = new MaterialPickingsFilterViewModel(() => Filter());

            // Navigation paths eagerly loaded with each row; the product-group material paths are
            // the ones the Filter predicates and the reservation checks read.
            List<string> include = new List<string> {
                "Product",
                "Product.ProductGroup",
                "Product.ProductGroup.Material",
                "Order",
                "ReservationRows",
                "ReservationRows.Product",
                "ReservationRows.Product.ProductGroup",
                "ReservationRows.Product.ProductGroup.Material",
                "ProductionOrderRowRoutings",
                "ProductionOrderRowRoutingStatus"
            };

            // Rows are sorted by a single sortable field on the entity Id.
            Paginator = new Paginator<ProductionOrderRow>(
                    new QueryBuilder<ProductionOrderRow>(
                        DbContext.ProductionOrderRows,
                        null,
                        null,
                        null,
                        include),
                    15,
                    7,
                    new Sorter<ProductionOrderRow>(
                        new List<SortableField<ProductionOrderRow>>{
                            new SortableField<ProductionOrderRow>(entity => entity.Id, 1, 0)
                        }));

            // A predicate that matches every row, so the default where-list is never empty.
            Paginator.QueryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Subscribing to this view model's own PropertyChanged lets a raised
            // IsSuccessfullyCompleted on it restore the tick marks.
            PropertyChanged += OnViewModelPropertyChanged;

            // Loads the first page straight away, so the list is filled as soon as the view model
            // exists.
            Filter();
        }

        /// <summary>
        /// Called when [list items states changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            // The handler is attached both to this view model and, in ChangePage, to
            // ModelsListAsync; it only acts on the IsSuccessfullyCompleted name.
            if (e.PropertyName == nameof(ModelsListAsync.IsSuccessfullyCompleted))
            {
                if (ModelsListAsync.IsSuccessfullyCompleted)
                {
                    // Each page load builds new model instances, so the tick state is taken from
                    // CheckedModels by entity Id; for example, a ticked row with Id 42 is shown
                    // ticked again when its page is reloaded.
                    foreach (ProductionOrderRowModel model in ModelsListAsync.Result)
                    {
                        model.IsChecked = CheckedModels.Any(p => p.Entity.Id == model.Entity.Id);
                        // Raised per model so each row's check box updates.
                        model.NotifyPropertyChanged(nameof(model.IsChecked));
                    }
                }
            }
        }

        public override ProductionOrderRowModel ModelBuilder(ProductionOrderRow entity)
        {
            return new ProductionOrderRowModel(entity);
        }

        public override bool CanAdd(object param)
        {
            // Always false, so the list never offers adding rows.
            return false;
        }

        public override void Add(object param)
        {

        }

        public override void Edit(ProductionOrderRowModel model)
        {
            // The edit control receives this view model and the chosen row; the string is a
            // resource key for the window title.
            WindowsManager.OpenWindow(new EditWindow(new MaterialPickingEdit(this, model)), "MaterialPickings.MaterialPickingEdit.Title.Label");
        }

        public override void Delete(ProductionOrderRowModel model)
        {

        }

        public override void UndockEditableList(object param)
        {
            // Runs the base undock step before opening a separate window that holds a new
            // MaterialPickingsEditableList.
            base.UndockEditableList(param);

            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new MaterialPickingsEditableList()))
            {
                // Manual sizing lets the maximized state set the window size instead of its
                // content.
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            }, "Views.MainWindow.Menu.Items.MaterialPickings.Text");
        }

        public override void Filter()
        {
            // Resets the query builder's defaults before a new set of conditions is built.
            Paginator.QueryBuilder.ResetDefaults();

            IsFiltering = false;

            // Product type ids come from app settings; the finished good type is a constant, so
            // all three ids are captured as locals and the query compares against their values.
            int corrugatedSheet = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:CorrugatedSheet");
            int foldingCarton = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:FoldingCarton");
            int finishedSheet = Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood;

            // Keeps only open rows that have at least one open, not deleted reservation whose
            // product's material is one of the three product types.
            List<Expression<Func<ProductionOrderRow, bool>>> whereExpressions = new List<Expression<Func<ProductionOrderRow, bool>>>()
            {
                x => x.ReservationRows.Any(y => (y.Product.ProductGroup.Material.ProductTypeId == corrugatedSheet ||
                                                y.Product.ProductGroup.Material.ProductTypeId == foldingCarton ||
                                                y.Product.ProductGroup.Material.ProductTypeId == finishedSheet) &&
                                                y.IsDeleted == false && y.IsClosed == false),
                x => x.IsClosed == false,
            };

            TransactionType transactionType = null;

            // The picking transaction type is found by a code from settings; when the code is
            // empty or matches no live type, the check below uses the document number only.
            string transactionTypeCode = AppSettings.GetValue("DepositInformations.MaterialPickingTransactionType");

            if (transactionTypeCode != null && transactionTypeCode != "")
            {
                transactionType = DbContext.TransactionTypes.Where(x => x.Code == transactionTypeCode && x.IsDeleted == false).FirstOrDefault();

                if (transactionType != null)
                {
                    // Drops rows that already have a live transaction row of the picking type
                    // whose document number is the order number, a dash and the job number padded
                    // to two digits; order A100 with job 3 gives A100-03, with job 12 gives
                    // A100-12.
                    whereExpressions.Add(x => x.ProductTransactionRows
                              .Where(y => y.ProductTransaction.TransactionTypeId == transactionType.Id &&
                                          y.ProductTransaction.DocumentNumber == x.Order.DocumentNumber + "-" + SqlFunctions.Replicate("0", 2 - x.JobNumber.ToString().Length) + x.JobNumber.ToString() &&
                                          y.IsDeleted == false)
                              .FirstOrDefault() == null);
                }
                else
                {
                    // Same document number check as above, but with no transaction type filter,
                    // because the configured code matched no live type.
                    whereExpressions.Add(x => x.ProductTransactionRows
                               .Where(y => y.ProductTransaction.DocumentNumber == x.Order.DocumentNumber + "-" + SqlFunctions.Replicate("0", 2 - x.JobNumber.ToString().Length) + x.JobNumber.ToString() &&
                                           y.IsDeleted == false)
                               .FirstOrDefault() == null);
                }
            }
            else
            {
                // Used when no code is configured; any transaction type matching the composed
                // document number excludes the row.
                whereExpressions.Add(x => x.ProductTransactionRows
                            .Where(y => y.ProductTransaction.DocumentNumber == x.Order.DocumentNumber + "-" + SqlFunctions.Replicate("0", 2 - x.JobNumber.ToString().Length) + x.JobNumber.ToString() &&
                                        y.IsDeleted == false)
                            .FirstOrDefault() == null);
            }

            // Requires at least one routing and at least one routing status that is not deleted.
            whereExpressions.Add(x => x.ProductionOrderRowRoutings.OrderBy(xx => xx.Sequence).FirstOrDefault() != null && x.ProductionOrderRowRoutingStatus.Where(y => y.IsDeleted == false).ToList().Count >= 1);
            // The routing with the lowest Sequence must run on a machine that has a live input
            // material of corrugated sheet or folding carton type; the finished good type does not
            // count here.
            whereExpressions.Add(x => x.ProductionOrderRowRoutings.OrderBy(xx => xx.Sequence).FirstOrDefault() != null &&
                                     x.ProductionOrderRowRoutings.OrderBy(xx => xx.Sequence).FirstOrDefault().Machine.MachineMaterials.Where(xxx => xxx.IsInputMaterial == true &&
                                                                                                                                                   (xxx.Material.ProductTypeId == corrugatedSheet || xxx.Material.ProductTypeId == foldingCarton) &&
                                                                                                                                                    xxx.IsDeleted == false).FirstOrDefault() != null);

            // Excludes rows that have a live transaction row for the product of their first live
            // corrugated or folding carton reservation.
            whereExpressions.Add(x => x.ProductTransactionRows.Any(y => y.ProductId == x.ReservationRows.Where(z => (z.Product.ProductGroup.Material.ProductTypeId == corrugatedSheet || z.Product.ProductGroup.Material.ProductTypeId == foldingCarton) && z.IsDeleted == false).FirstOrDefault().ProductId && y.IsDeleted == false) == false);


            // Union merges the filter view model's conditions into the list and drops any that are
            // repeated.
            whereExpressions = whereExpressions.Union(FilterViewModel.GetWhereExpressions()).ToList();

            Page page = null;

            if (!string.IsNullOrEmpty(FilterViewModel.MixedFilterString))
            {
                // Free-text search over product code, order document number or the row number
                // shown from one; RowNumber 0 matches the text 1.
                Expression<Func<ProductionOrderRow, bool>> predicate = entity => entity.Product.Code.Contains(FilterViewModel.MixedFilterString) ||
                                                                          entity.Order.DocumentNumber.Contains(FilterViewModel.MixedFilterString) ||
                                                                          (entity.RowNumber + 1).ToString().Contains(FilterViewModel.MixedFilterString);
                whereExpressions.Add(predicate);
            }

            // A new filter always starts from the first page.
            page = Page.FirstPage;

            // IsFiltering is false while the conditions are built and true just before the load
            // starts.
            IsFiltering = true;

            BuildListAsync(
                ModelBuilder,
                page,
                whereExpressions
            );
        }

        public override void ChangePage(Page page)
        {
            // Loads the new page; tick marks come back through the handler attached to
            // ModelsListAsync just after.
            BuildListAsync(ModelBuilder, page);

            // Attached after BuildListAsync, so the handler sees the ModelsListAsync set by this
            // call.
            ModelsListAsync.PropertyChanged += OnViewModelPropertyChanged;
        }

        public override void Sort(SortableField<ProductionOrderRow> sortableField)
        {
            // Sets the sort direction for the chosen field on the paginator's sorter before the
            // list is rebuilt.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);

            BuildListAsync(ModelBuilder);
        }
        private bool CanCheck(ProductionOrderRowModel ProductionOrderRowModel)
        {
            // Always allowed, so the check box never turns itself off.
            return true;
        }

        private void Check(ProductionOrderRowModel ProductionOrderRowModel)
        {
            // Adds the model instance that was passed in, with no duplicate check. Uncheck removes
            // by entity Id, so it removes every instance held for that row.
            CheckedModels.Add(ProductionOrderRowModel);
            NotifyPropertyChanged(nameof(CanClickButtons));
        }

        private bool CanUncheck(ProductionOrderRowModel ProductionOrderRowModel)
        {
            return true;
        }

        private void Uncheck(ProductionOrderRowModel ProductionOrderRowModel)
        {
            // ToList copies the matches first, because removing from CheckedModels while
            // enumerating it directly would throw.
            foreach (ProductionOrderRowModel model in CheckedModels.Where(p => p.Entity.Id == ProductionOrderRowModel.Entity.Id).ToList())
            {
                CheckedModels.Remove(model);
            }
            NotifyPropertyChanged(nameof(CanClickButtons));
        }

        private bool CanClearSelections()
        {
            return true;
        }

        private void ClearSelections()
        {
            // Setting null makes the getter hand out a fresh empty collection, and Filter reloads
            // page one so every row is shown unticked.
            CheckedModels = null;
            Filter();

            NotifyPropertyChanged(nameof(CanClickButtons));
        }

        private bool CanCreateProductTransactions()
        {
            return true;
        }

        private async void CreateProductTransactions()
        {
        }

        private async Task<List<string>> _printMaterialPicking(List<ProductTransaction> productTransactions, int index)
        {
            List<string> files = new List<string>();

            // Exports each transaction from index up to the end of the list in turn; an index at
            // or past the count returns an empty list.
            while (index  < productTransactions.Count())
            {

                using (ProductTransactionModel dataSource = new ProductTransactionModel(productTransactions[index]))
                {
                    var m = new PdfExporter<ProductTransaction>
                    {
                        DataSource = dataSource
                    };

                    // The template is looked up by its type item name on every pass of the loop,
                    // and the first match is used.
                    var template = DbContext.PdfTemplates.Where(x => x.TypeIdComboBoxItem.Name == "MaterialPicking").FirstOrDefault();

                    using (PdfTemplateModel pdfTemplateModel = new PdfTemplateModel(template))
                    {
                        var progress = new Progress<int>();

                        // Awaited, so each PDF is written before the next transaction starts.
                        var filePath = await Exporter.ExportTask(m, pdfTemplateModel, null, null, progress);

                        files.Add(filePath);

                        // Opens the exported file with the program the system links to its file
                        // type.
                        System.Diagnostics.Process.Start(filePath);
                    }
                }

                index++;
            }

            return files;
        }

        public override void ClearFilter(object param)
        {
            // Clears the filter state and raises both filter property names, but does not run
            // Filter again, so the shown rows stay as they were.
            FilterModel = null;
            IsFiltering = false;
            NotifyPropertyChanged(nameof(FilterModel));
            NotifyPropertyChanged("BaseFilterModel");
        }
    }
}
