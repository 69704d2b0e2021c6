/*
 * Shows one or more estimates side by side, together with the bill of materials of the first one,
 * and turns the estimate's cost structure tree into one flat, indented list for display and PDF
 * export. Each constructor fills ModelsList, loads BomModel and sets EstimateStructureId from the
 * first non-deleted detail, and only then calls InitializeViewModel. EstimateStructureId must be
 * set before the flat structure is first read, because the flattening queries by it. The summary
 * rows, the flat structure and the sales order rows are built on first read and cached.
 * ShowCurrentCustomerDocs clears or refreshes the customer-filtered lists, and Export feeds the
 * cached lists into the PDF exporter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Models.Export;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaEstimates;
using ERP.Core.UserControls.Qualities;
using ERP.Core.UserControls.Quotes;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.DynaEstimates;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Database;
using ERP.Database.Views;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using DownWindow = ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.Child;
using Exporter = ERP.Domain.Components.Exporter.Exporter;
using Resources = ERP.Core.Properties.Resources;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Holds the loaded EstimateModel as Model and the estimates to compare in ModelsList, and
    /// exposes the commands the view binds to.
    /// </summary>
    public class EstimateViewViewModel : BaseEditViewModel<EstimateModel, Estimate>
    {
        #region Members

        private DelegateCommand _collapseChildrenCommand;

        /// <summary>
        /// Toggles the visibility of a row's children in the flat list; the command is enabled only
        /// when the row reports HasChildren.
        /// </summary>
        public DelegateCommand CollapseChildrenCommand =>
            _collapseChildrenCommand ?? (_collapseChildrenCommand = new DelegateCommand(
                param => CollapseChildren(param as DynaEstimateStructureDetailModel),
                param => CanCollapseChildren(param as DynaEstimateStructureDetailModel)));

        private DelegateCommand _editOrderCommand;

        /// <summary>
        /// The parameter is passed through unchanged, and EditOrder ignores anything that is not an
        /// OrderModel.
        /// </summary>
        public DelegateCommand EditOrderCommand =>
            _editOrderCommand ?? (_editOrderCommand = new DelegateCommand(param => { EditOrder(param); }));

        private DelegateCommand _comparePricesCommand;

        /// <summary>
        /// The command parameter is ignored; the comparison always uses the BOM's production
        /// quality.
        /// </summary>
        public DelegateCommand ComparePricesCommand =>
            _comparePricesCommand ?? (_comparePricesCommand = new DelegateCommand(param => { ComparePrices(); }));

        private DelegateCommand _viewEstimateCommand;

        /// <summary>
        /// A parameter that is not an int becomes null through the "as" cast, and ViewEstimate then
        /// does nothing.
        /// </summary>
        public DelegateCommand ViewEstimateCommand => _viewEstimateCommand ??
                                                      (_viewEstimateCommand = new DelegateCommand(
                                                          param => { ViewEstimate(param as int?); }));

        private DelegateCommand _editQuoteCommand;

        /// <summary>
        /// The parameter is the id of a quote row, not of a quote; EditQuote resolves the quote
        /// from it.
        /// </summary>
        public DelegateCommand EditQuoteCommand =>
            _editQuoteCommand ?? (_editQuoteCommand = new DelegateCommand(param => EditQuote(param)));

        private DelegateCommand _viewBomCommand;

        public DelegateCommand ViewBomCommand => _viewBomCommand ?? (_viewBomCommand = new DelegateCommand(
            param => { ViewBom(); }));

        /// <summary>
        /// Each of these flags is read from AppSettings on every access and raises no change
        /// notification of its own.
        /// </summary>
        public bool IsVaSummaryVisible =>
            AppSettings.GetValue<bool>("Estimates.IsVaSummaryVisible");

        public bool IsPricePerKgVisible =>
            AppSettings.GetValue<bool>("Estimates.IsPricePerKgVisible");

        public bool IsAlternativePricePerKgVisible =>
            AppSettings.GetValue<bool>("Estimates.IsAlternativePricePerKgVisible");

        public bool IsLastTotalPercentageVisible =>
            AppSettings.GetValue<bool>("Estimates.IsLastTotalPercentageVisible");

        /// <summary>
        /// True when an alternative currency code is configured; the same setting drives
        /// AlternativePriceCurrency.
        /// </summary>
        public bool IsAlternativePriceVisible =>
            !string.IsNullOrEmpty(AppSettings.GetValue("Estimates.AlternativeCurrencyCode"));

        public string AlternativePriceCurrency
        {
            get
            {
                var alternativeCurrency = AppSettings.GetValue("Estimates.AlternativeCurrencyCode");

                // Queries the currency table on every read. It returns null when no code is
                // configured, and an empty string through DefaultIfEmpty when the code matches no
                // currency.
                return !string.IsNullOrEmpty(alternativeCurrency) ? DbContext.Currencies
                    .Where(x => x.Code == alternativeCurrency).Select(x => x.Symbol).DefaultIfEmpty("")
                    .FirstOrDefault() : null;
            }
        }

        public bool IsPriceVisible =>
            AppSettings.GetValue<bool>("Estimates.IsPriceVisible");

        public bool IsTotalPercentageVisible =>
            AppSettings.GetValue<bool>("Estimates.IsTotalPercentageVisible");

        public bool IsPricePerUnitVisible =>
            AppSettings.GetValue<bool>("Estimates.IsPricePerUnitVisible");

        public bool IsAlternativePricePerUnitVisible =>
            AppSettings.GetValue<bool>("Estimates.IsAlternativePricePerUnitVisible");

        public bool IsPricePerM2Visible =>
            AppSettings.GetValue<bool>("Estimates.IsPricePerM2Visible");

        public bool IsAlternativePricePerM2Visible =>
            AppSettings.GetValue<bool>("Estimates.IsAlternativePricePerM2Visible");

        public bool IsZALVIFEN => CustomizedCode.IsZALVIFEN();

        private ObservableCollection<SummaryStructureDetail> _summaryStructureDetails;

        public ObservableCollection<SummaryStructureDetail> SummaryStructureDetails
        {
            get
            {
                // Built once; the customization check runs only on this first read, so the row
                // count stays fixed for the life of the instance.
                if (_summaryStructureDetails == null)
                {
                    _summaryStructureDetails =
                        new ObservableCollection<SummaryStructureDetail>();
                    // The ordinal, key, label and colour of each summary row are fixed here. The
                    // two extra rows appear only for the Ralvoro customization.
                    _summaryStructureDetails.Add(new SummaryStructureDetail(0, "SalesPrice",
                        Resources.Entities_SalesOrderRow_Properties_LongPrice_Label, "#74BBFB"));
                    _summaryStructureDetails.Add(new SummaryStructureDetail(1, "RawMaterial",
                        Resources.Entities_Costs_Properties_MAT_Label, "#DFE7ED"));
                    _summaryStructureDetails.Add(new SummaryStructureDetail(2, "AddedValue",
                        Resources.Entities_Widget_Properties_AmountVA_Label, "#74BBFB"));
                    if (CustomizedCode.IsRalvoro())
                    {
                        _summaryStructureDetails.Add(new SummaryStructureDetail(3, "Scarto",
                            "Scarto / Tot. Costi Produzione", "#DFE7ED"));
                        _summaryStructureDetails.Add(new SummaryStructureDetail(4, "Ricarico",
                            "Ricarico / Tot. Costi Produzione", "#DFE7ED"));
                    }
                }

                return _summaryStructureDetails;
            }
        }

        private BomModel _bomModel;

        /// <summary>
        /// The recap lists and SalesOrderReportRows all read from this BOM, so it must be set
        /// before they are first read, as the constructors do.
        /// </summary>
        public BomModel BomModel
        {
            get => _bomModel;
            set
            {
                _bomModel = value;
                NotifyPropertyChanged(nameof(BomModel));
            }
        }

        public List<EstimateDetailModel> EstimateDetailModels { get; set; }

        /// <summary>
        /// Set by the constructors from the first non-deleted estimate detail, and used to filter
        /// every structure query during flattening.
        /// </summary>
        public int EstimateStructureId { get; set; }

        private List<DynaEstimateStructureDetailModel> _plainEstimateStructureDetailModels;

        /// <summary>
        /// Cached after the first read, so CollapseChildren always works on this one list instance.
        /// Changing EstimateStructureId later does not rebuild the list.
        /// </summary>
        public List<DynaEstimateStructureDetailModel> PlainEstimateStructureDetailModels
        {
            get
            {
                if (_plainEstimateStructureDetailModels == null)
                {
                    var level = 0;
                    // The root call raises level from 0 to 1, so top-level rows get Level 1 and
                    // each nested step adds one.
                    _plainEstimateStructureDetailModels = _getPlainEstimateStructureDetail(ref level);
                }

                return _plainEstimateStructureDetailModels;
            }
        }

        /// <summary>
        /// Decides which recap source ShowCurrentCustomerDocs refreshes: the BOM's order recap, or
        /// the cached sales order rows.
        /// </summary>
        public bool ShouldUseBomOrdersRecap => AppSettings.GetValue<bool>("Estimates.ShouldUseBomOrdersRecap");

        private List<SalesOrderRowModel> _salesOrderReportRows = null;
        public List<SalesOrderRowModel> SalesOrderReportRows
        {
            get
            {
                // Cached after the first read. It filters by the estimate's customer only while
                // ShowCurrentCustomerDocs is set.
                if (_salesOrderReportRows == null) 
                {
                    var rows = new List<SalesOrderRowModel>();
                    // Without a BOM there is no product to query, and an empty list is cached
                    // instead of null.
                    if(BomModel != null)
                    {
                        // Only the product id and, while filtering, the customer id are supplied;
                        // every other argument is null, an empty collection or false.
                        var query = SalesOrderRowsReportViewModel._getQuery(DbContext, null,
                            BomModel.Entity.ProductId, null, null,
                            ShowCurrentCustomerDocs ? (int?)Model.Entity.CustomerId : null, null, null, null, null,
                            null, new ObservableCollection<object>(), null, null, null, false, null, null);
                        var rowsFromBom = query.ToList();
                        foreach (var entity in rowsFromBom)
                        {
                            rows.Add(new SalesOrderRowModel(entity));
                        }
                    }

                    // An empty result is cached too, so a new read only re-queries after
                    // ShowCurrentCustomerDocs clears the cache.
                    _salesOrderReportRows = rows;
                }

                return _salesOrderReportRows;
            }
        }

        private List<EstimateModel> _modelsList = new List<EstimateModel>();

        /// <summary>
        /// Starts as an empty list so the constructors can Add to it directly; the setter replaces
        /// the whole list and raises a notification.
        /// </summary>
        public List<EstimateModel> ModelsList
        {
            get { return _modelsList; }
            set
            {
                _modelsList = value;
                NotifyPropertyChanged(nameof(ModelsList));
            }
        }

        /// <summary>
        /// Starts as true, so the recap lists are filtered to the estimate's customer until the
        /// user turns the filter off.
        /// </summary>
        private bool _showCurrentCustomerDocs = true;

        public bool ShowCurrentCustomerDocs
        {
            get { return _showCurrentCustomerDocs; }
            set
            {
                _showCurrentCustomerDocs = value;
                NotifyPropertyChanged(nameof(ShowCurrentCustomerDocs));
                // The order recap is computed on each read, so notifying is enough. The sales rows
                // are cached, so they are cleared first to force a new query with the new filter.
                if (ShouldUseBomOrdersRecap)
                {
                    NotifyPropertyChanged(nameof(OrdersRecapModelsTopTen));
                }
                else
                {
                    _salesOrderReportRows = null;
                    NotifyPropertyChanged(nameof(SalesOrderReportRows));
                }
                // The estimates recap depends on the filter in both branches.
                NotifyPropertyChanged(nameof(EstimatesRecapItemsTopTen));
            }
        }

        /// <summary>
        /// Computed on each read from the BOM's order recap, keeping the first ten in the BOM's
        /// order. For example, with 25 orders of which 4 belong to the customer, it returns 4 while
        /// filtered and 10 otherwise.
        /// </summary>
        public List<SalesOrderRowModel> OrdersRecapModelsTopTen =>
            ShowCurrentCustomerDocs
                ? BomModel.OrdersRecapModels.Where(x => x.Entity.Order.CustomerId == Model.Entity.CustomerId)
                    .Take(10).ToList()
                : BomModel.OrdersRecapModels.Take(10).ToList();

        /// <summary>
        /// Same rule as the order recap, but matching on the recap item's own CustomerId instead of
        /// the order's customer.
        /// </summary>
        public List<EstimateItem> EstimatesRecapItemsTopTen =>
            ShowCurrentCustomerDocs
                ? BomModel.EstimatesRecapItems.Where(x => x.CustomerId == Model.Entity.CustomerId)
                    .Take(10).ToList()
                : BomModel.EstimatesRecapItems.Take(10).ToList();

        #endregion Members

        #region Constructors

        /// <summary>
        /// ModelsList is filled in one of three ways: explicit quote estimate ids, estimates
        /// sharing this estimate's SessionHash, or this estimate alone.
        /// </summary>
        public EstimateViewViewModel(int estimateId, List<int> quoteEstimateIds = null) : base(estimateId)
        {
            // The include paths load the customer, the BOM and the estimate details with their
            // structure detail and its father, which the flattening code reads later.
            Model = new EstimateModel(estimateId, DbContext, new List<string>
            {
                "Customer",
                "Destination",
                "CostidComboBoxItem",
                "Bom.BomDetail",
                "EstimateDetails",
                "EstimateDetails.EstimateStructureDetail.FatherEstimateStructureDetail"
            });

            if (quoteEstimateIds != null && quoteEstimateIds.Any())
            {
                var estimateModels = new List<EstimateModel>();
                // The current estimate goes in first so it takes part in the quantity sort with
                // the others.
                estimateModels.Add(Model);
                foreach (var entity in quoteEstimateIds)
                {
                    // Each extra model stays in the list afterwards, so it is not disposed here.
                    var m = new EstimateModel(entity, DbContext, new List<string>
                    {
                        "Customer",
                        "Destination",
                        "CostidComboBoxItem",
                        "Bom.BomDetail",
                        "EstimateDetails",
                        "EstimateDetails.EstimateStructureDetail.FatherEstimateStructureDetail"
                    });
                    estimateModels.Add(m);
                }

                // The models are shown in ascending quantity. For example, quantities 500, 100 and
                // 1000 are listed as 100, 500, 1000.
                foreach (var estimateModel in estimateModels.OrderBy(x => x.Entity.Quantity))
                {
                    ModelsList.Add(estimateModel);
                }
            }
            else if (!string.IsNullOrWhiteSpace(Model.Entity.SessionHash))
            {
                // Takes every non-deleted estimate with the same hash, which includes a separate
                // model for this estimate itself. ToList runs the query first, so the
                // EstimateModel objects are built in memory. The order is whatever the database
                // returns.
                ModelsList = DbContext.Estimates.Where(x => !x.IsDeleted && x.SessionHash == Model.Entity.SessionHash)
                    .ToList().Select(x =>
                        new EstimateModel(x.Id, DbContext, new List<string>
                        {
                            "Customer",
                            "Destination",
                            "CostidComboBoxItem",
                            "Bom.BomDetail",
                            "EstimateDetails",
                            "EstimateDetails.EstimateStructureDetail.FatherEstimateStructureDetail"
                        })).ToList();
            }
            else
            {
                ModelsList.Add(Model);
            }

            // Only the main estimate's BomId is used; the other estimates in ModelsList share this
            // BOM in the view.
            BomModel = new BomModel(Model.Entity.BomId, DbContext, BomModel.DefaultIncludes);

            // Requires at least one non-deleted detail; otherwise First throws and construction
            // fails.
            EstimateStructureId =
                Model.Entity.EstimateDetails.First(x => !x.IsDeleted).EstimateStructureDetail.EstimateStructureId;

            // Runs last, after Model, ModelsList, BomModel and EstimateStructureId are all set.
            InitializeViewModel();
        }

        /// <summary>
        /// Requires at least one id, since First throws on an empty list. Model is built from the
        /// first id.
        /// </summary>
        public EstimateViewViewModel(List<int> estimatesId) : base(estimatesId)
        {
            Model = new EstimateModel(estimatesId.First(), DbContext, new List<string>
            {
                "Customer",
                "Destination",
                "CostidComboBoxItem",
                "Bom.BomDetail",
                "EstimateDetails",
                "EstimateDetails.EstimateStructureDetail.FatherEstimateStructureDetail"
            });

            if (estimatesId.Count > 1)
            {
                // With several ids, one model is built for each id in the given order, including a
                // separate one for the first id.
                ModelsList = estimatesId.Select(x =>
                    new EstimateModel(x, DbContext, new List<string>
                    {
                        "Customer",
                        "Destination",
                        "CostidComboBoxItem",
                        "Bom.BomDetail",
                        "EstimateDetails",
                        "EstimateDetails.EstimateStructureDetail.FatherEstimateStructureDetail"
                    })).ToList();
            }
            else
            {
                ModelsList.Add(Model);
            }

            BomModel = new BomModel(Model.Entity.BomId, DbContext, BomModel.DefaultIncludes);

            EstimateStructureId =
                Model.Entity.EstimateDetails.First(x => !x.IsDeleted).EstimateStructureDetail.EstimateStructureId;

            InitializeViewModel();
        }

        /// <summary>
        /// Starts a background task that waits three seconds and then sends the inherited notes'
        /// alerts for the customer, BOM and product areas. The task is not awaited, so the base
        /// call runs immediately.
        /// </summary>
        public override void OnAfterWindowLoaded()
        {
            Task.Run(async () =>
            {
                await Task.Delay(3000);
                NotificationAlertManager.SendMany(
                    Model.GetInheritedNotes(false).Select(x => x.Id).ToList(),
                    "Estimate",
                    "Customer",
                    "WindowArea");
                NotificationAlertManager.SendMany(Model.GetInheritedNotes(false).Select(x => x.Id).ToList(),
                    "Estimate",
                    "Bom",
                    "WindowArea");
                NotificationAlertManager.SendMany(
                    Model.GetInheritedNotes(false).Select(x => x.Id).ToList(),
                    "Estimate",
                    "Product",
                    "WindowArea");
            });

            base.OnAfterWindowLoaded();
        }

        #endregion Constructors

        #region PrivateMethods

        /// <summary>
        /// Flattens the structure depth first: each row is followed by its children, and every
        /// level is ordered by Sequence. Level is passed by reference, raised on entry and lowered
        /// on exit, so it equals the current depth. The root call, with a null father id, also
        /// assigns Index values.
        /// </summary>
        private List<DynaEstimateStructureDetailModel> _getPlainEstimateStructureDetail(ref int level,
            int? fatherEstimateStructureDetailId = null)
        {
            var plainStructure = new List<DynaEstimateStructureDetailModel>();

            level++;
            // The disposed helper model is only used to query; each result entity is wrapped in a
            // new model that outlives it.
            using var estimateStructureDetailModel = new DynaEstimateStructureDetailModel();
            // With the root call's null argument, this selects the rows whose father id is null,
            // which are the top-level rows.
            var estimateStructureDetailModels =
                estimateStructureDetailModel.GetEntities(x =>
                    x.EstimateStructureId == EstimateStructureId &&
                    !x.IsDeleted
                    && x.FatherEstimateStructureDetailId == fatherEstimateStructureDetailId,
                    EstimateStructureDetailModel.DefaultIncludes).OrderBy(x => x.Sequence)
                    .ToList().Select(x => new DynaEstimateStructureDetailModel(x))
                    .ToList();

            foreach (var dynaEstimateStructureDetailModel in estimateStructureDetailModels)
            {
                // level here is the depth of this call, which is one more than its caller's depth.
                dynaEstimateStructureDetailModel.Level = level;
                plainStructure.Add(dynaEstimateStructureDetailModel);

                // Children of a dynamic father come from this estimate's own details rather than
                // from the structure table.
                if (dynaEstimateStructureDetailModel.IsDynamicTypeFather)
                {
                    var dynamicStructure = _getDynamicEstimateStructureDetail(dynaEstimateStructureDetailModel, ref level);
                    dynaEstimateStructureDetailModel.HasChildren = dynamicStructure.Any();
                    dynaEstimateStructureDetailModel.InitializeModel();
                    plainStructure.AddRange(dynamicStructure);
                }
                else
                {
                    // A row with the SPECPRODAVV cost is removed and replaced by one group of rows
                    // per machine. Its structure children are not read, because continue skips the
                    // recursion.
                    if (dynaEstimateStructureDetailModel.Entity.Cost != null && dynaEstimateStructureDetailModel.Entity.Cost.Code == CostsEnum.SPECPRODAVV.ToString())
                    {
                        plainStructure.Remove(dynaEstimateStructureDetailModel);
                        plainStructure.AddRange(_getSuperMachinesStructureDetails(dynaEstimateStructureDetailModel, ref level));
                        continue;
                    }
                    
                    var subStructure = _getPlainEstimateStructureDetail(ref level,
                        fatherEstimateStructureDetailId: dynaEstimateStructureDetailModel.Entity.Id);
                    dynaEstimateStructureDetailModel.HasChildren = subStructure.Any();
                    dynaEstimateStructureDetailModel.InitializeModel();
                    plainStructure.AddRange(subStructure);
                }
            }

            // Only the outermost call numbers the rows, after the whole tree is flattened, so
            // Index is the position in the final list. For example, rows A, A1 and B get 0, 1 and
            // 2.
            if (!fatherEstimateStructureDetailId.HasValue)
            {
                plainStructure.ForEach(x => x.Index = plainStructure.IndexOf(x));
            }

            // Restores the caller's depth so the next sibling starts at the same level.
            level--;

            return plainStructure;
        }

        /// <summary>
        /// Builds unsaved rows, one per estimate detail attached to the given father that has a
        /// DynamicTableRecordId. These rows sit one level below the father. Dynamic types matching
        /// neither configured id yield an empty list, which leaves the father without children.
        /// </summary>
        private List<DynaEstimateStructureDetailModel> _getDynamicEstimateStructureDetail(
            DynaEstimateStructureDetailModel estimateStructureDetailModel, ref int level)
        {
            var dynamicStructure = new List<DynaEstimateStructureDetailModel>();

            level++;

            switch (estimateStructureDetailModel.Entity.DynamicTypeId)
            {
                // The configured id is read from AppSettings each time the case guard is
                // evaluated.
                case int dynamicTypeId
                when dynamicTypeId ==
                     AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.EstimateStructureDetailDynamicTypes:Machine"):
                {
                    foreach (var machineId in Model.Entity.EstimateDetails
                        .Where(x => x.EstimateStructureDetailId == estimateStructureDetailModel.Entity.Id &&
                                    x.DynamicTableRecordId.HasValue).Select(x => x.DynamicTableRecordId))
                    {
                        // First throws if the detail refers to a machine id that does not exist.
                        var machine = DbContext.Machines.First(x => x.Id == machineId);
                        // The generated cost code is the father's code with "List" appended, and
                        // the row takes the father's colours.
                        var cost =
                            new Cost { Description = machine.Description, Code = estimateStructureDetailModel.Entity.Cost.Code + "List" };
                        var estimateStructureDetail = new EstimateStructureDetail
                        {
                            Cost = cost,
                            FatherEstimateStructureDetailId = estimateStructureDetailModel.Entity.Id,
                            Background = estimateStructureDetailModel.Entity.Background,
                            Foreground = estimateStructureDetailModel.Entity.Foreground
                        };

                        dynamicStructure.Add(new DynaEstimateStructureDetailModel(estimateStructureDetail)
                        {
                            Level = level
                        });
                    }

                    break;
                }
                case int dynamicTypeId
                when dynamicTypeId ==
                     AppSettings.GetValue<int>(
                         "Advanced.ComboBoxItemsIds.EstimateStructureDetailDynamicTypes:Materials"):
                {
                    foreach (var productGroupId in Model.Entity.EstimateDetails
                        .Where(x => x.EstimateStructureDetailId == estimateStructureDetailModel.Entity.Id &&
                                    x.DynamicTableRecordId.HasValue).Select(x => x.DynamicTableRecordId))
                    {
                        // The label is "Code - Description", or "ND" when no product group has
                        // that id. This case copies no colours from the father.
                        var productGroup = DbContext.ProductGroups.Where(x => x.Id == productGroupId).ToList()
                            .Select(x => x.Code + " - " + x.Description).DefaultIfEmpty("ND").FirstOrDefault();
                        var cost = new Cost { Description = productGroup, Code = estimateStructureDetailModel.Entity.Cost.Code + "List" };
                        var estimateStructureDetail = new EstimateStructureDetail
                        {
                            Cost = cost,
                            FatherEstimateStructureDetailId = estimateStructureDetailModel.Entity.Id
                        };

                        dynamicStructure.Add(new DynaEstimateStructureDetailModel(estimateStructureDetail)
                        {
                            Level = level
                        });
                    }

                    break;
                }
            }

            level--;

            return dynamicStructure;
        }

        /// <summary>
        /// For each detail under the SPECPRODAVV row that has a record id, adds a machine root row
        /// plus one child for FIXPROD and one for FIXAVV. Level is not raised here, so the roots
        /// take the replaced row's level and its father id. Details without a record id add
        /// nothing.
        /// </summary>
        private List<DynaEstimateStructureDetailModel> _getSuperMachinesStructureDetails(
            DynaEstimateStructureDetailModel estimateStructureDetailModel, ref int level)
        {
            var plainStructure = new List<DynaEstimateStructureDetailModel>();

            var shouldSkip = false;
            var costs = new List<CostsEnum>
            {
                CostsEnum.FIXPROD,
                CostsEnum.FIXAVV
            };

            foreach (var dynamicTableRecordId in Model.Entity.EstimateDetails.Where(x =>
                x.EstimateStructureDetailId == estimateStructureDetailModel.Entity.Id).Select(x => x.DynamicTableRecordId))
            {
                if (dynamicTableRecordId.HasValue)
                {
                    var machineId = dynamicTableRecordId.Value;
                    var machine = DbContext.Machines.First(x => x.Id == machineId);
                    var cost =
                        new Cost { Description = machine.Description, Code = estimateStructureDetailModel.Entity.Cost.Code };
                    var estimateStructureDetail = new EstimateStructureDetail
                    {
                        CostId = estimateStructureDetailModel.Entity.CostId,
                        Cost = cost,
                        FatherEstimateStructureDetailId = estimateStructureDetailModel.Entity.FatherEstimateStructureDetailId,
                        Background = estimateStructureDetailModel.Entity.Background,
                        Foreground = estimateStructureDetailModel.Entity.Foreground
                    };
                    var root = new DynaEstimateStructureDetailModel(estimateStructureDetail)
                    {
                        Level = level,
                        ShouldSkip = shouldSkip
                    };

                    // Only the first machine's root keeps ShouldSkip false; every later root and
                    // every child row gets true. For example, two machines give six rows, and only
                    // the first row is false.
                    shouldSkip = true;

                    plainStructure.Add(root);

                    foreach (var dynamicCostName in costs)
                    {
                        var dynamicCost = dynamicCostName.ToString();
                        // First throws if the cost code is missing from the Costs table.
                        var costEntity = DbContext.Costs.First(x => x.Code == dynamicCost);

                        // The child points at the root both by id and by the root's entity
                        // instance.
                        var dynamicEstimateStructureDetail = new EstimateStructureDetail
                        {
                            Cost = new Cost { Description = costEntity.Description, NameResourceKey = costEntity.NameResourceKey },
                            FatherEstimateStructureDetailId = root.Entity.Id,
                            FatherEstimateStructureDetail = root.Entity
                        };
                        // The children always sit one level below their machine root.
                        plainStructure.Add(new DynaEstimateStructureDetailModel(dynamicEstimateStructureDetail)
                        {
                            Level = level + 1,
                            ShouldSkip = shouldSkip
                        });
                    }

                    // Each root always has the two fixed cost children, so HasChildren is set
                    // unconditionally before initialization.
                    root.HasChildren = true;
                    root.InitializeModel();
                }
            }

            return plainStructure;
        }

        #endregion PrivateMethods

        #region Commands

        #region PublicMethods

        public void ViewBom()
        {
            // Opens the view of the BOM loaded by the constructor.
            BomsViewListViewModel.OpenViewWindow(BomModel.Entity.Id, BomModel.Entity.Type);
        }

        private void ComparePrices()
        {
            // Compares only the BOM's production quality, with a fixed quantity of 1 and a 1000 by
            // 1000 sheet.
            using (var m = new QualityModel(BomModel.ProductionQualityAsync))
            {
                var models = new List<Quality> { m.Entity };

                var downWindow = new DownWindow(new QualitiesCompareView(models, quantity: 1, sheetWidth: 1000,
                    sheetLength: 1000));

                downWindow.SizeToContent = SizeToContent.Manual;
                // Sizes the window to 60% of the primary screen's working area. For example, a
                // 1920×1040 area gives 1152×624.
                downWindow.Width = Screen.PrimaryScreen.WorkingArea.Width * 0.6;
                downWindow.Height = Screen.PrimaryScreen.WorkingArea.Height * 0.6;
                WindowsManager.OpenWindow(downWindow, "Qualities.QualitiesEditableList.ComparePrices.Label");
            }
        }

        /// <summary>
        /// Notes can always be opened for an estimate.
        /// </summary>
        public override bool CanOpenNotes() => true;

        public override void OpenNotes(object param)
        {
            // Shows the notes summary of the main estimate only, at a fixed 800 by 800 size.
            var notesWindow = new UserControls.DynaEstimates.EstimateNotesSummary(Model.Entity, DbContext);
            notesWindow.Width = 800;
            notesWindow.Height = 800;
            var downWindow = new DownWindow(notesWindow);
            WindowsManager.OpenWindow(downWindow,
                "Entities.Estimates.Properties.NotesSummary.Label");
        }

        #endregion PublicMethods

        #region PrivateMethods

        private bool CanCollapseChildren(DynaEstimateStructureDetailModel dynaEstimateStructureDetailModel)
        {
            // Drives CollapseChildrenCommand's enabled state; rows without children cannot be
            // toggled.
            return dynaEstimateStructureDetailModel.HasChildren;
        }

        private void CollapseChildren(DynaEstimateStructureDetailModel dynaEstimateStructureDetailModel)
        {
            // Passes the full cached flat list and the opposite of the current state, so each call
            // toggles the row's children.
            dynaEstimateStructureDetailModel.ManageChildren(PlainEstimateStructureDetailModels,
                !dynaEstimateStructureDetailModel.AreChildrenCollapsed);
        }

        private void EditOrder(object param)
        {
            if (param is OrderModel orderModel)
            {
                // Opens the order rows editor for the order's id; parameters of any other type are
                // ignored.
                OrderRowsViewListViewModel.OpenEditWindow(orderModel.Entity.Id);
            }
        }

        private void ViewEstimate(int? param)
        {
            // A null or zero id opens nothing.
            if (!param.IsNullOrZero())
            {
                var tVw = new ViewWindow(new EstimateView(param.Value), false);
                tVw.ShowMaxRestoreButton = false;
                // The window opens maximized with manual sizing, and the max/restore button is
                // hidden.
                tVw.WindowState = WindowState.Maximized;
                tVw.SizeToContent = SizeToContent.Manual;
                WindowsManager.OpenWindow(tVw,
                    Resources.Estimates_EstimateView_Title_Label);
            }
        }

        private void EditQuote(object param)
        {
            // The parameter is unboxed as an int quote row id, and the quote is looked up from
            // that row.
            var quoteRowId = (int)param;
            var quoteId = DbContext.QuoteRows.Where(x => x.Id == quoteRowId).Select(x => x.QuoteId).FirstOrDefault();
            // The editor opens only when a nonzero quote id is found.
            if (!((int?)quoteId).IsNullOrZero())
            {
                var editWindow = new EditWindow(new QuoteEdit(null, quoteId.Value), false);
                editWindow.WindowState = WindowState.Maximized;
                editWindow.SizeToContent = SizeToContent.Manual;
                WindowsManager.OpenWindow(editWindow, "Quotes.QuoteEdit.Title.Label");
            }
        }

        #endregion PrivateMethods

        #endregion Commands

        #region Export

        public override bool CanExport()
        {
            // Every estimate in the comparison needs a positive quantity; an empty ModelsList
            // passes because All is true on an empty sequence.
            return ModelsList.All(x => x.Entity.Quantity > 0);
        }

        /// <summary>
        /// Shows an indeterminate progress dialog, builds the export data from the cached lists,
        /// renders it with the first template whose type is named "Estimate", and opens the
        /// resulting file. Any exception is shown in a message box instead of propagating.
        /// </summary>
        public override async Task Export()
        {
            var pdfPath = "";
            var loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty);
            loader.SetIndeterminate();
            try
            {
                // The summary rows are passed only when the VA summary is visible; the other
                // constructor leaves them out.
                var estimatePdfExporter = new PdfExporter<Estimate>
                {
                    DataSource = IsVaSummaryVisible
                        ? new EstimateExportModel(Model.Entity.CustomerId, Model.Entity.DestinationId,
                            Model.Entity.CostId, Model.Entity.Date, PlainEstimateStructureDetailModels,
                            SummaryStructureDetails, ModelsList, BomModel, SalesOrderReportRows)
                        : new EstimateExportModel(Model.Entity.CustomerId, Model.Entity.DestinationId,
                            Model.Entity.CostId, Model.Entity.Date,
                            PlainEstimateStructureDetailModels, ModelsList, BomModel, SalesOrderReportRows)
                };

                // FirstOrDefault yields null when no template has that type name, and the result
                // is passed on as is.
                var template = DbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "Estimate");
                using (var pdfTemplateModel = new PdfTemplateModel(template))
                {
                    var result =
                        await Exporter.ExportTask(
                            estimatePdfExporter,
                            pdfTemplateModel, null, null, new Progress<int>(), false, true);

                    // The exporter's result is used as the path of the generated file, which is
                    // then opened.
                    pdfPath = result;

                    ProcessExtensions.Start(pdfPath);
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
            finally
            {
                // Runs on every path, including when the export has thrown.
                await loader.CloseAsync();
            }
        }

        #endregion Export
    }
}
