/*
 * Holds the filter state for a turnover report over product transaction rows and turns it into
 * either SQL text or arguments for a Crystal report viewer. Filter values live in nullable
 * properties that raise change notifications, while the lookup lists that feed them are loaded
 * from the database on first read and cached. GetCustomQuery takes the base query template and
 * rewrites its "= NULL" parameter placeholders and commented-out INSERT lines into literal values.
 * ExportCrystal asks the base class for a template path and opens one of two viewer view models
 * with the same filter values. The export command is enabled only when CanExportCrystal finds the
 * main template on disk and the validator passes, and OnValidationTickElapsed makes the command
 * re-run that check.
 */
using ERP.Core.DynaReports.Base;
using ERP.Core.DynaReports.TurnoverProductTransactionRowsReport;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.Dictionary;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.SolmelioReports.TurnoverProductTransactionRowsReport;

namespace ERP.Core.ViewModels.DynaReports.TurnoverProductTransactionRowsReport
{
    /// <summary>
    /// Overrides six members of BaseDynaReportViewModel: GetCustomQuery, OnValidationTickElapsed,
    /// CrystalTemplates, CanExportCrystal, ExportCrystal and ValidateFilter. Each lookup dictionary
    /// and child selection view model is created on its first read and kept for the life of the
    /// instance, so a database change made while the report window is open only shows up in a new
    /// instance. Filter ids are nullable ints, and null means the filter is unset.
    /// </summary>
    internal class TurnoverProductTransactionRowsReportViewModel : BaseDynaReportViewModel
    {
        #region Fields

        /// <summary>
        /// Stores the customers search list view model.
        /// </summary>
        private CustomersSearchListViewModel _customersSearchListViewModel;

        /// <summary>
        /// Stores the geographics search list view model.
        /// </summary>
        private GeographicsSearchListViewModel _geographicsSearchListViewModel;

        /// <summary>
        /// Stores the products search list view model.
        /// </summary>
        private ProductsSearchListViewModel _productsSearchListViewModel;

        /// <summary>
        /// Stores the cutters search list view model.
        /// </summary>
        private ProductsSearchListViewModel _cuttersSearchListViewModel;

        /// <summary>
        /// Stores the carriers search list view model.
        /// </summary>
        private CarriersSearchListViewModel _carriersSearchListViewModel;

        /// <summary>
        /// Stores the customer issue date states.
        /// </summary>
        private Dictionary<KeyWrapper<int>, string> _customerIssueDateStates;

        /// <summary>
        /// Stores the series combo box items.
        /// </summary>
        private Dictionary<int, string> _seriesComboItems;

        /// <summary>
        /// Stores the vat combo box items.
        /// </summary>
        private Dictionary<int, string> _vatComboItems;

        /// <summary>
        /// Stores the transport area combo box items.
        /// </summary>
        private Dictionary<int, string> _transportAreaComboItems;

        /// <summary>
        /// Stores the products category combo box items.
        /// </summary>
        private Dictionary<int, string> _productCategoryComboItems;

        /// <summary>
        /// Stores the products group combo box items.
        /// </summary>
        private Dictionary<int, string> _productGroupComboItems;

        /// <summary>
        /// Stores the product transaction rows product filter combo items.
        /// </summary>
        private Dictionary<int, string> _productTransactionRowsProductFilterComboItems;

        /// <summary>
        /// Stores the product transaction state models.
        /// </summary>
        private ObservableCollection<ComboBoxItemModel> _productTransactionStateModels;

        /// <summary>
        /// Stores the sales agents combo box items.
        /// </summary>
        private Dictionary<int, string> _salesAgentsComboItems;

        /// <summary>
        /// Stores the commercials combo box items.
        /// </summary>
        private Dictionary<int, string> _commercialsComboItems;

        /// <summary>
        /// Stores the certifications combo box items.
        /// </summary>
        private Dictionary<int, string> _certificationsComboItems;

        /// <summary>
        /// Stores the conai codification combo box items.
        /// </summary>
        private Dictionary<int, string> _conaiCodificationComboItems;

        /// <summary>
        /// Stores the invoice filter combo items.
        /// </summary>
        private Dictionary<InvoiceFilter, string> _invoiceFilterComboItems;

        /// <summary>
        /// Stores the product filter value.
        /// </summary>
        private int? _productTransactionRowsProductFilterId;

        /// <summary>
        /// Stores the certification identifier value.
        /// </summary>
        private int? _certificationId;

        /// <summary>
        /// Stores the series identifier value.
        /// </summary>
        private int? _seriesId;

        /// <summary>
        /// Stores the carrier identifier value.
        /// </summary>
        private int? _carrierId;

        /// <summary>
        /// Stores the customer issue date state value.
        /// </summary>
        private int? _customerIssueDateState;

        /// <summary>
        /// Stores the product group product categories view model.
        /// </summary>
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;

        /// <summary>
        /// Stores the product identifier value.
        /// </summary>
        private int? _productId;

        /// <summary>
        /// Stores the customer identifier value.
        /// </summary>
        private int? _customerId;

        /// <summary>
        /// Stores the start date value.
        /// </summary>
        private DateTime? _startDate;

        /// <summary>
        /// Stores the end date value.
        /// </summary>
        private DateTime? _endDate;

        /// <summary>
        /// Stores the start invoice date value.
        /// </summary>
        private DateTime? _startInvoiceDate;

        /// <summary>
        /// Stores the end invoice date value.
        /// </summary>
        private DateTime? _endInvoiceDate;

        /// <summary>
        /// Stores the start invoice payment date value.
        /// </summary>
        private DateTime? _startInvoicePaymentDate;

        /// <summary>
        /// Stores the end invoice payment date value.
        /// </summary>
        private DateTime? _endInvoicePaymentDate;

        /// <summary>
        /// Stores the products category identifier value.
        /// </summary>
        private int? _productCategoryId;

        /// <summary>
        /// Stores the products group identifier value.
        /// </summary>
        private int? _productGroupId;

        /// <summary>
        /// Stores the cutter identifier value.
        /// </summary>
        private int? _cutterId;

        /// <summary>
        /// Stores the sales agent identifier value.
        /// </summary>
        private int? _salesAgentId;

        /// <summary>
        /// Stores the commercial identifier value.
        /// </summary>
        private int? _commercialId;

        /// <summary>
        /// Stores the city identifier value.
        /// </summary>
        private int? _cityId;

        /// <summary>
        /// Stores the transport area identifier value.
        /// </summary>
        private int? _transportAreaId;

        /// <summary>
        /// Stores the business unit selection view model.
        /// </summary>
        private Core.ViewModels.BusinessUnits.BusinessUnitSelectionViewModel _businessUnitSelectionViewModel;

        /// <summary>
        /// Stores the vat identifier value.
        /// </summary>
        private int? _vatId;

        /// <summary>
        /// Stores the invoice filter value value.
        /// </summary>
        private InvoiceFilter? _invoiceFilterValue;

        /// <summary>
        /// Stores the destination selection view model.
        /// </summary>
        private DestinationSelectionViewModel _destinationSelectionViewModel;

        /// <summary>
        /// Stores the conai codification identifier value.
        /// </summary>
        private int? _conaiCodificationId;

        /// <summary>
        /// Stores the export crystal command.
        /// </summary>
        private DelegateCommand _exportCrystalCommand;

        /// <summary>
        /// Stores the product transaction row models.
        /// </summary>
        private ObservableCollection<ProductTransactionRowModel> _productTransactionRowModels;

        /// <summary>
        /// Stores the crystal templates.
        /// </summary>
        private List<CrystalTemplate> _crystalTemplates;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the customers search list view model.
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            // Creates the search list on first access with this report's Window, so the same
            // instance and its search state are returned on every later read.
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(this.Window);
                }

                return _customersSearchListViewModel;
            }

            // Replaces the cached instance without raising a change notification, so a binding
            // that has already read the old instance keeps showing it.
            set
            {
                _customersSearchListViewModel = value;
            }
        }

        /// <summary>
        /// Gets or sets the geographics search list view model.
        /// </summary>
        public GeographicsSearchListViewModel GeographicsSearchListViewModel
        {
            // Built lazily against this.Window, the same way as the customers search list, and
            // cached in the field.
            get
            {
                if (_geographicsSearchListViewModel == null)
                {
                    _geographicsSearchListViewModel = new GeographicsSearchListViewModel(this.Window);
                }

                return _geographicsSearchListViewModel;
            }

            set
            {
                _geographicsSearchListViewModel = value;
            }
        }

        /// <summary>
        /// Gets or sets the products search list view model.
        /// </summary>
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            // Plain product search with no extra filter, unlike CuttersSearchListViewModel, which
            // is the same type with a default restriction added.
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(this.Window);
                }

                return _productsSearchListViewModel;
            }

            set
            {
                _productsSearchListViewModel = value;
            }
        }

        /// <summary>
        /// Gets or sets the cutters search list view model.
        /// </summary>
        public ProductsSearchListViewModel CuttersSearchListViewModel
        {
            get
            {
                // The cutter filter is attached only when the instance is created here; an
                // instance assigned through the setter gets no restriction.
                if (_cuttersSearchListViewModel == null)
                {
                    _cuttersSearchListViewModel = new ProductsSearchListViewModel(this.Window);

                    // The product type id is read from application settings once, when the list is
                    // first built, and captured in a local so the query expression compares
                    // against a fixed number rather than reading the setting again.
                    int cutterId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cutter");
                    // Adding to DefaultWhereExpressions limits every query of this paginator to
                    // products whose group's material has the configured type, so this list offers
                    // only those products while ProductsSearchListViewModel offers all products.
                    _cuttersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroup.Material.ProductTypeId == cutterId);
                }

                return _cuttersSearchListViewModel;
            }

            set
            {
                _cuttersSearchListViewModel = value;
            }
        }

        /// <summary>
        /// Gets the carriers search list view model.
        /// </summary>
        public CarriersSearchListViewModel CarriersSearchListViewModel
        {
            // Get-only, unlike the other search lists, so the instance can only come from this
            // lazy creation.
            get
            {
                if (_carriersSearchListViewModel == null)
                {
                    _carriersSearchListViewModel = new CarriersSearchListViewModel(this.Window);
                    // Turned off at creation so this search list, used only to pick a carrier
                    // filter, does not offer adding new carriers.
                    _carriersSearchListViewModel.isAddEnabled = false;
                }

                return _carriersSearchListViewModel;
            }
        }

        /// <summary>
        /// Gets the customer issue date states.
        /// </summary>
        public Dictionary<KeyWrapper<int>, string> CustomerIssueDateStates
        {
            get
            {
                // Built in code from resource labels rather than from the database, once per
                // instance.
                if (_customerIssueDateStates == null)
                {
                    _customerIssueDateStates = new Dictionary<KeyWrapper<int>, string>();
                    // Dictionary keys cannot be null, so the "show all" entry wraps a null int in
                    // KeyWrapper; choosing it leaves CustomerIssueDateState null and
                    // GetCustomQuery keeps its placeholder.
                    _customerIssueDateStates.Add(new KeyWrapper<int>(null), Properties.Resources.Entities_Drivers_Properties_ShowAll_Label);
                    // Keys 1 and 2 are the values that end up in CustomerIssueDateState and are
                    // written as literals into "@CustomerIssueDateState = " by GetCustomQuery.
                    _customerIssueDateStates.Add(new KeyWrapper<int>(1), Properties.Resources.Entities_Trips_Properties_OnlyTripsWithoutCustomerIssueDate_Label);
                    _customerIssueDateStates.Add(new KeyWrapper<int>(2), Properties.Resources.Entities_Trips_Properties_OnlyTripsWithIssueDate_Label);
                }

                return _customerIssueDateStates;
            }
        }

        /// <summary>
        /// Gets the series combo items.
        /// </summary>
        public Dictionary<int, string> SeriesComboItems
        {
            get
            {
                // Loaded once; only series that are not marked deleted are offered.
                if (_seriesComboItems == null)
                {
                    // The model is disposed at the end of the using block, which is safe here
                    // because ToDictionary materializes the results before disposal.
                    using (Models.SeriesModel seriesModel = new Models.SeriesModel())
                    {
                        // Each label is "Code - Description"; for example, code "A" and
                        // description "Sales" give "A - Sales". ToDictionary throws if two rows
                        // share an Id.
                        _seriesComboItems = seriesModel.GetEntities(x => !x.IsDeleted)
                                            .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }

                return _seriesComboItems;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the series combo items are visible.
        /// </summary>
        public bool IsSeriesComboItemsVisible => SeriesHelpers.HasSeries;

        /// <summary>
        /// Gets the vat combo items.
        /// </summary>
        public Dictionary<int, string> VatComboItems
        {
            get
            {
                if (_vatComboItems == null)
                {
                    // Disposed after the query; the dictionary is already filled by then.
                    using (VatModel vatModel = new VatModel())
                    {
                        // Same "Code - Description" label form as series, keyed by VAT Id,
                        // skipping deleted rows.
                        _vatComboItems = vatModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }

                return _vatComboItems;
            }
        }

        /// <summary>
        /// Gets the transport area combo items.
        /// </summary>
        public Dictionary<int, string> TransportAreaComboItems
        {
            get
            {
                if (_transportAreaComboItems == null)
                {
                    // Loaded once per instance and disposed after reading.
                    using (TransportAreaModel transportAreaModel = new TransportAreaModel())
                    {
                        // Transport areas are labelled by Description alone, with no code prefix.
                        _transportAreaComboItems = transportAreaModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _transportAreaComboItems;
            }
        }

        /// <summary>
        /// Gets the products category combo items.
        /// </summary>
        public Dictionary<int, string> ProductCategoryComboItems
        {
            get
            {
                if (_productCategoryComboItems == null)
                {
                    // Category labels use Description only; deleted categories are left out.
                    using (Models.ProductCategoryModel productCategoryModel = new Models.ProductCategoryModel())
                    {
                        _productCategoryComboItems = productCategoryModel.GetEntities(x => !x.IsDeleted)
                                            .Select(x => new { x.Id, Value = x.Description })
                                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }

                return _productCategoryComboItems;
            }
        }

        /// <summary>
        /// Gets the products group combo items.
        /// </summary>
        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    // Group labels use Description only; deleted groups are left out.
                    using (Models.ProductGroupModel productGroupModel = new Models.ProductGroupModel())
                    {
                        _productGroupComboItems = productGroupModel.GetEntities(x => !x.IsDeleted)
                                            .Select(x => new { x.Id, Value = x.Description })
                                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }

                return _productGroupComboItems;
            }
        }

        /// <summary>
        /// Gets the product transaction rows product filter combo items.
        /// </summary>
        public Dictionary<int, string> ProductTransactionRowsProductFilterComboItems
        {
            get
            {
                if (_productTransactionRowsProductFilterComboItems == null)
                {
                    // Reads generic combo items instead of a dedicated table, selecting the ones
                    // that belong to a named combo box.
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // The "ComboBox" include makes the navigation available for the
                        // Description filter; each label is looked up in the application resources
                        // by its NameResourceKey, so the shown text follows the resource set in
                        // use, while the key stored in ProductTransactionRowsProductFilterId is
                        // the combo item Id.
                        _productTransactionRowsProductFilterComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ProductTransactionRowsProductFilter", new List<string>() { "ComboBox" })
                                                                            .Select(x => new { x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                                                                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }

                return _productTransactionRowsProductFilterComboItems;
            }
        }

        /// <summary>
        /// Gets the product transaction state models.
        /// </summary>
        public ObservableCollection<ComboBoxItemModel> ProductTransactionStateModels
        {
            get
            {
                // Built once, and the same ComboBoxItemModel instances are kept, so the IsChecked
                // flags the user sets survive until the view model is discarded.
                if (_productTransactionStateModels == null)
                {
                    // Opens a context directly on the selected connection string instead of
                    // through a model class; the using block disposes it after the list is built.
                    using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // AsNoTracking skips change tracking for these read-only rows, and ToList
                        // runs the query while the context is still open, before each entity is
                        // wrapped in a ComboBoxItemModel whose IsChecked is later read by
                        // GetCustomQuery and ExportCrystal.
                        ObservableCollection<ComboBoxItemModel> productTransactionStateModels = new ObservableCollection<ComboBoxItemModel>(erpDatabaseContainer.ComboBoxItems.AsNoTracking()
                                                                                                                                      .Where(x => !x.IsDeleted && x.ComboBox.Description == "ProductTransactionStates")
                                                                                                                                      .ToList()
                                                                                                                                      .Select(x => new ComboBoxItemModel(x)));

                        // Assigned only after the whole collection is built, so a failed query
                        // leaves the field null and the next read tries again.
                        _productTransactionStateModels = productTransactionStateModels;
                    }
                }

                return _productTransactionStateModels;
            }
        }

        /// <summary>
        /// Gets the sales agents combo items.
        /// </summary>
        public Dictionary<int, string> SalesAgentsComboItems
        {
            get
            {
                if (_salesAgentsComboItems == null)
                {
                    // Disposed after the query; labels are "Code - Description".
                    using (Models.SalesAgentModel salesAgentModel = new Models.SalesAgentModel())
                    {
                        // Deleted agents are excluded; a repeated Id would make ToDictionary
                        // throw.
                        _salesAgentsComboItems = salesAgentModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }

                return _salesAgentsComboItems;
            }
        }

        /// <summary>
        /// Gets the commercials combo items.
        /// </summary>
        public Dictionary<int, string> CommercialsComboItems
        {
            get
            {
                if (_commercialsComboItems == null)
                {
                    // Loaded once and labelled as "Code - Description".
                    using (Models.CommercialModel commercialModel = new Models.CommercialModel())
                    {
                        _commercialsComboItems = commercialModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }

                return _commercialsComboItems;
            }
        }

        /// <summary>
        /// Gets the certifications combo items.
        /// </summary>
        public Dictionary<int, string> CertificationsComboItems
        {
            get
            {
                if (_certificationsComboItems == null)
                {
                    // Loaded once; deleted certifications are excluded.
                    using (Models.CertificationModel certificationModel = new Models.CertificationModel())
                    {
                        _certificationsComboItems = certificationModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }

                return _certificationsComboItems;
            }
        }

        /// <summary>
        /// Gets the conai codification combo items.
        /// </summary>
        public Dictionary<int, string> ConaiCodificationComboItems
        {
            get
            {
                if (_conaiCodificationComboItems == null)
                {
                    // Loaded once; labels combine code and description like series.
                    using (Models.ConaiCodificationModel conaiCodificationModel = new Models.ConaiCodificationModel())
                    {
                        _conaiCodificationComboItems = conaiCodificationModel.GetEntities(x => !x.IsDeleted)
                                            .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }

                return _conaiCodificationComboItems;
            }
        }

        /// <summary>
        /// Gets the invoice filter combo items.
        /// </summary>
        public Dictionary<InvoiceFilter, string> InvoiceFilterComboItems
        {
            get
            {
                // Built in code once; its keys are enum members, so the selected key can be stored
                // directly in InvoiceFilterValue.
                if (_invoiceFilterComboItems == null)
                {
                    _invoiceFilterComboItems = new Dictionary<InvoiceFilter, string>();
                    // Picking All still sets InvoiceFilterValue to a non-null value, so
                    // GetCustomQuery writes its numeric value rather than leaving the placeholder.
                    _invoiceFilterComboItems.Add(InvoiceFilter.All, Properties.Resources.UnloadTypes_All);
                    _invoiceFilterComboItems.Add(InvoiceFilter.Invoiced, Properties.Resources.TurnoverProductTransactionRowsReport_Invoiced_Label);
                    _invoiceFilterComboItems.Add(InvoiceFilter.NotInvoiced, Properties.Resources.TurnoverProductTransactionRowsReport_NotInvoiced_Label);
                }

                return _invoiceFilterComboItems;
            }
        }

        /// <summary>
        /// Gets a value indicating whether should show the customer issue date flag on list.
        /// </summary>
        public bool ShouldSeeCustomerIssueDateFlagOnList
        {
            get
            {
                // Not cached: the setting is read again on every access, so a change to it is seen
                // the next time a binding reads this property.
                return AppSettings.GetValue<bool>("ManufacturingInformations.ShouldSeeCustomerIssueDateFlagOnList");
            }
        }

        /// <summary>
        /// Gets or sets the search group products categories view model.
        /// </summary>
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                // Created once and kept, so the group, category and product selections it manages
                // persist while this report stays open.
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The setter and getter delegates let the child view model write straight into
                    // ProductGroupId, ProductCategoryId and ProductId through their properties, so
                    // its selections raise this class's notifications and reach GetCustomQuery and
                    // ExportCrystal. The four boolean flags are passed through unchanged, and
                    // their meaning belongs to that class.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(value => ProductGroupId = value, () => ProductGroupId,
                                                                                          value => ProductCategoryId = value, () => ProductCategoryId,
                                                                                          value => ProductId = value, () => ProductId,
                                                                                          false, true, true, true);
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        /// <summary>
        /// Gets or sets the product transaction rows product filter identifier value.
        /// </summary>
        public int? ProductTransactionRowsProductFilterId
        {
            get
            {
                return _productTransactionRowsProductFilterId;
            }

            set
            {
                // The field is written before notifying, so handlers that read the property see
                // the new value.
                _productTransactionRowsProductFilterId = value;
                // The string passed here must match the property name exactly for bindings to
                // refresh; the same rule holds for every setter below.
                NotifyPropertyChanged("ProductTransactionRowsProductFilterId");
            }
        }

        /// <summary>
        /// Gets or sets the certification identifier value.
        /// </summary>
        public int? CertificationId
        {
            get
            {
                return _certificationId;
            }

            set
            {
                _certificationId = value;
                NotifyPropertyChanged("CertificationId");
            }
        }

        /// <summary>
        /// Gets or sets the series identifier value.
        /// </summary>
        public int? SeriesId
        {
            get
            {
                return _seriesId;
            }

            set
            {
                _seriesId = value;
                NotifyPropertyChanged("SeriesId");
            }
        }

        /// <summary>
        /// Gets or sets the carrier identifier value.
        /// </summary>
        public int? CarrierId
        {
            get
            {
                return _carrierId;
            }

            set
            {
                _carrierId = value;
                NotifyPropertyChanged("CarrierId");
            }
        }

        /// <summary>
        /// Gets or sets the customer issue date state value.
        /// </summary>
        public int? CustomerIssueDateState
        {
            get
            {
                return _customerIssueDateState;
            }

            set
            {
                _customerIssueDateState = value;
                NotifyPropertyChanged("CustomerIssueDateState");
            }
        }

        /// <summary>
        /// Gets or sets the product identifier value.
        /// </summary>
        public int? ProductId
        {
            get
            {
                return _productId;
            }

            set
            {
                _productId = value;
                NotifyPropertyChanged("ProductId");
            }
        }

        /// <summary>
        /// Gets or sets the customer identifier value.
        /// </summary>
        public int? CustomerId
        {
            get
            {
                return _customerId;
            }

            set
            {
                // Stored first, because the destination view model reads the customer through a
                // delegate that returns CustomerId.
                _customerId = value;
                // Rebuilds the destination choices for the new customer; reading the property also
                // creates the destination view model on the first customer change. A null customer
                // reaches it as 0 through that delegate.
                DestinationSelectionViewModel.BuildItemsWrapper();
                // Notified last, after the destination list is already rebuilt for the new
                // customer.
                NotifyPropertyChanged("CustomerId");
            }
        }

        /// <summary>
        /// Gets or sets the start date value.
        /// </summary>
        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }

            set
            {
                // Keeps StartDate no later than EndDate: the value is stored when EndDate is null
                // or when value <= EndDate, and otherwise the field becomes null. For example,
                // with EndDate on day 10, setting day 12 stores null, while day 8 is kept.
                // Assigning null always stores null. EndDate itself is never changed here.
                _startDate = ((value <= EndDate) || (EndDate == null)) ? value : null;
                NotifyPropertyChanged("StartDate");
            }
        }

        /// <summary>
        /// Gets or sets the end date value.
        /// </summary>
        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }

            set
            {
                // Mirror of StartDate: stored when StartDate is null or value >= StartDate,
                // otherwise cleared to null. A later end date is always accepted; an earlier one
                // wipes the field instead of being rejected with an error.
                _endDate = ((value >= StartDate) || (StartDate == null)) ? value : null;
                NotifyPropertyChanged("EndDate");
            }
        }

        /// <summary>
        /// Gets or sets the start invoice date value.
        /// </summary>
        public DateTime? StartInvoiceDate
        {
            get
            {
                return _startInvoiceDate;
            }

            set
            {
                // Same ordering rule as StartDate, applied to the invoice date range only; the
                // transaction date range has no influence on it.
                _startInvoiceDate = ((value <= EndInvoiceDate) || (EndInvoiceDate == null)) ? value : null;
                NotifyPropertyChanged("StartInvoiceDate");
            }
        }

        /// <summary>
        /// Gets or sets the end invoice date value.
        /// </summary>
        public DateTime? EndInvoiceDate
        {
            get
            {
                return _endInvoiceDate;
            }

            set
            {
                // An end invoice date before StartInvoiceDate is stored as null, leaving the
                // invoice range open at the top.
                _endInvoiceDate = ((value >= StartInvoiceDate) || (StartInvoiceDate == null)) ? value : null;
                NotifyPropertyChanged("EndInvoiceDate");
            }
        }

        /// <summary>
        /// Gets or sets the start invoice payment date value.
        /// </summary>
        public DateTime? StartInvoicePaymentDate
        {
            get
            {
                return _startInvoicePaymentDate;
            }

            set
            {
                // Same rule for the payment date range: a start after EndInvoicePaymentDate
                // becomes null.
                _startInvoicePaymentDate = ((value <= EndInvoicePaymentDate) || (EndInvoicePaymentDate == null)) ? value : null;
                NotifyPropertyChanged("StartInvoicePaymentDate");
            }
        }

        /// <summary>
        /// Gets or sets the end invoice payment date value.
        /// </summary>
        public DateTime? EndInvoicePaymentDate
        {
            get
            {
                return _endInvoicePaymentDate;
            }

            set
            {
                // An end payment date earlier than StartInvoicePaymentDate becomes null; equal
                // dates are kept because the comparison is inclusive.
                _endInvoicePaymentDate = ((value >= StartInvoicePaymentDate) || (StartInvoicePaymentDate == null)) ? value : null;
                NotifyPropertyChanged("EndInvoicePaymentDate");
            }
        }

        /// <summary>
        /// Gets or sets the products category identifier value.
        /// </summary>
        public int? ProductCategoryId
        {
            get
            {
                return _productCategoryId;
            }

            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged("ProductCategoryId");
            }
        }

        /// <summary>
        /// Gets or sets the products group identifier value.
        /// </summary>
        public int? ProductGroupId
        {
            get
            {
                return _productGroupId;
            }

            set
            {
                _productGroupId = value;
                NotifyPropertyChanged("ProductGroupId");
            }
        }

        /// <summary>
        /// Gets or sets the cutter identifier value.
        /// </summary>
        public int? CutterId
        {
            get
            {
                return _cutterId;
            }

            set
            {
                _cutterId = value;
                NotifyPropertyChanged("CutterId");
            }
        }

        /// <summary>
        /// Gets or sets the sales agent identifier value.
        /// </summary>
        public int? SalesAgentId
        {
            get
            {
                return _salesAgentId;
            }

            set
            {
                _salesAgentId = value;
                NotifyPropertyChanged("SalesAgentId");
            }
        }

        /// <summary>
        /// Gets or sets the commercial identifier value.
        /// </summary>
        public int? CommercialId
        {
            get
            {
                return _commercialId;
            }

            set
            {
                _commercialId = value;
                NotifyPropertyChanged("CommercialId");
            }
        }

        /// <summary>
        /// Gets or sets the city identifier value.
        /// </summary>
        public int? CityId
        {
            get
            {
                return _cityId;
            }

            set
            {
                _cityId = value;
                NotifyPropertyChanged("CityId");
            }
        }

        /// <summary>
        /// Gets or sets the transport area identifier value.
        /// </summary>
        public int? TransportAreaId
        {
            get
            {
                return _transportAreaId;
            }

            set
            {
                _transportAreaId = value;
                NotifyPropertyChanged("TransportAreaId");
            }
        }

        /// <summary>
        /// Gets or sets the business unit selection view model.
        /// </summary>
        public Core.ViewModels.BusinessUnits.BusinessUnitSelectionViewModel BusinessUnitSelectionViewModel
        {
            get
            {
                if (_businessUnitSelectionViewModel == null)
                {
                    // Created once with a resource label; its SelectedIds feed both the SQL
                    // rewrite and the viewer arguments.
                    _businessUnitSelectionViewModel = new Core.ViewModels.BusinessUnits.BusinessUnitSelectionViewModel(Properties.Resources.Entities_BomDetail_Properties_BusinessUnit);
                }

                return _businessUnitSelectionViewModel;
            }
        }

        /// <summary>
        /// Gets or sets the vat identifier value.
        /// </summary>
        public int? VatId
        {
            get
            {
                return _vatId;
            }

            set
            {
                _vatId = value;
                NotifyPropertyChanged("VatId");
            }
        }

        /// <summary>
        /// Gets or sets the invoice filter value value.
        /// </summary>
        public InvoiceFilter? InvoiceFilterValue
        {
            get
            {
                return _invoiceFilterValue;
            }

            set
            {
                _invoiceFilterValue = value;
                NotifyPropertyChanged("InvoiceFilterValue");
            }
        }

        /// <summary>
        /// Gets or sets the destination selection view model.
        /// </summary>
        public DestinationSelectionViewModel DestinationSelectionViewModel
        {
            get
            {
                if (_destinationSelectionViewModel == null)
                {
                    // The delegate reads CustomerId at call time and yields 0 when no customer is
                    // set, which is what BuildItemsWrapper works from when the customer setter
                    // calls it.
                    _destinationSelectionViewModel = new DestinationSelectionViewModel(Core.Properties.Resources.ComboBoxes_SubjectTypes_Items_Destination, () => CustomerId ?? default);
                }

                return _destinationSelectionViewModel;
            }
        }

        /// <summary>
        /// Gets or sets the conai codification identifier value.
        /// </summary>
        public int? ConaiCodificationId
        {
            get
            {
                return _conaiCodificationId;
            }

            set
            {
                _conaiCodificationId = value;
                NotifyPropertyChanged("ConaiCodificationId");
            }
        }

        /// <summary>
        /// Gets or sets the export crystal command.
        /// </summary>
        public DelegateCommand ExportCrystalCommand
        {
            get
            {
                if (_exportCrystalCommand == null)
                {
                    // Created once; the parameter is ignored by both delegates, and the command's
                    // enabled state comes from CanExportCrystal, which checks the disk and runs
                    // the validator each time it is queried.
                    _exportCrystalCommand = new DelegateCommand(param => ExportCrystal(), param => CanExportCrystal());
                }

                return _exportCrystalCommand;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TurnoverProductTransactionRowsReportViewModel"/> class.
        /// </summary>
        public TurnoverProductTransactionRowsReportViewModel(string dynaReportName) : base(dynaReportName) { }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the custom query.
        /// </summary>
        /// <param name="query">The query value.</param>
        public override string GetCustomQuery(string query)
        {
            // The template is copied into a StringBuilder so every placeholder can be rewritten in
            // place; each Replace changes all matches and silently does nothing when the exact
            // text is absent, so placeholder spelling and spacing must match the template.
            StringBuilder rawSQL = new StringBuilder();
            rawSQL.AppendLine(query);

            if (App.IsF1)
            {
                // The replacement runs only when App.IsF1 is true, turning the template's "@IsF1
                // = 0" into "@IsF1 = 1"; when App.IsF1 is false the template text stays as it was.
                rawSQL.Replace("@IsF1 = 0", "@IsF1 = 1");
            }

            // Only a value for which IsNullOrZero returns false is written; otherwise the template
            // keeps "= NULL" for this parameter.
            if (!ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(ProductTransactionRowsProductFilterId))
            {
                // The id is concatenated as a literal; for example, 42 turns the line into
                // "@ProductTransactionRowsProductFilterId = 42".
                rawSQL.Replace("@ProductTransactionRowsProductFilterId = NULL", "@ProductTransactionRowsProductFilterId = " + ProductTransactionRowsProductFilterId);
            }

            // Without a start date the "@StartDate = NULL" placeholder is left as it is in the
            // template.
            if (StartDate != null)
            {
                // The '-' in the format string is a literal, so the text does not depend on the
                // culture's date separator. SQL Server style 105 reads dd-mm-yyyy, which matches
                // this day-first order. Only the date part is written, so any time of day on
                // StartDate is dropped.
                string start = "CONVERT(datetime, '" + (StartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";
                // Replaces the parameter's NULL with the CONVERT expression built above.
                rawSQL.Replace("@StartDate = NULL", "@StartDate = " + start);
            }

            // Same conversion for the end of the transaction date range; an unset EndDate keeps
            // the NULL placeholder.
            if (EndDate != null)
            {
                string end = "CONVERT(datetime, '" + (EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";
                rawSQL.Replace("@EndDate = NULL", "@EndDate = " + end);
            }

            // Invoice dates use their own placeholders, so they filter independently of the
            // transaction dates.
            if (StartInvoiceDate != null)
            {
                string start = "CONVERT(datetime, '" + (StartInvoiceDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";
                rawSQL.Replace("@StartInvoiceDate = NULL", "@StartInvoiceDate = " + start);
            }

            // End invoice date, converted with style 105 like the others.
            if (EndInvoiceDate != null)
            {
                string end = "CONVERT(datetime, '" + (EndInvoiceDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";
                rawSQL.Replace("@EndInvoiceDate = NULL", "@EndInvoiceDate = " + end);
            }

            // The payment date range is written here; ExportCrystal passes it to only one of its
            // two viewers.
            if (StartInvoicePaymentDate != null)
            {
                string start = "CONVERT(datetime, '" + (StartInvoicePaymentDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";
                rawSQL.Replace("@StartInvoicePaymentDate = NULL", "@StartInvoicePaymentDate = " + start);
            }

            // End payment date; left NULL in the SQL when unset.
            if (EndInvoicePaymentDate != null)
            {
                string end = "CONVERT(datetime, '" + (EndInvoicePaymentDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";
                rawSQL.Replace("@EndInvoicePaymentDate = NULL", "@EndInvoicePaymentDate = " + end);
            }

            // The customer id is written only when IsNullOrZero returns false for it.
            if (!ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(CustomerId))
            {
                rawSQL.Replace("@CustomerId = NULL", "@CustomerId = " + CustomerId);
            }

            // Sales agent filter, written as a plain integer literal.
            if (!ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(SalesAgentId))
            {
                rawSQL.Replace("@SalesAgentId = NULL", "@SalesAgentId = " + SalesAgentId);
            }

            // Category, product and group ids come from the
            // ProductGroupsProductCategoriesViewModel delegates; each one is written
            // independently.
            if (!ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(ProductCategoryId))
            {
                rawSQL.Replace("@ProductCategoryId = NULL", "@ProductCategoryId = " + ProductCategoryId);
            }

            if (!ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(ProductId))
            {
                rawSQL.Replace("@ProductId = NULL", "@ProductId = " + ProductId);
            }

            if (!ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(ProductGroupId))
            {
                rawSQL.Replace("@ProductGroupId = NULL", "@ProductGroupId = " + ProductGroupId);
            }

            // Cutter id chosen through the cutters search list, which is restricted to the
            // configured product type.
            if (!ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(CutterId))
            {
                rawSQL.Replace("@CutterId = NULL", "@CutterId = " + CutterId);
            }

            // Collects the ids of the checked state items; creating the state list here is safe
            // because its getter loads it on first use.
            var productTransactionStates = ProductTransactionStateModels.Where(x => x.IsChecked).Select(x => x.Entity.Id).ToList();
            // ToList never returns null, so this test passes exactly when at least one state is
            // checked; with none checked the INSERT line stays commented out.
            if (productTransactionStates?.Any() == true)
            {
                // Each id becomes a row value: checked ids 3 and 7 give "(3),(7)".
                var ids = string.Join(",", productTransactionStates.Select(x => $"({x})"));
                // Removing the leading "--" turns the commented T-SQL line into a real INSERT that
                // fills @ProductTransactionStateIds with the listed rows.
                rawSQL.Replace("--INSERT INTO @ProductTransactionStateIds(Id) VALUES ()", "INSERT INTO @ProductTransactionStateIds(Id) VALUES " + ids);
            }

            // Commercial filter, handled like the other single ids.
            if (!ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(CommercialId))
            {
                rawSQL.Replace("@CommercialId = NULL", "@CommercialId = " + CommercialId);
            }

            // City id written as a literal when set.
            if (!ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(CityId))
            {
                rawSQL.Replace("@CityId = NULL", "@CityId = " + CityId);
            }

            // Transport area chosen from TransportAreaComboItems.
            if (!ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(TransportAreaId))
            {
                rawSQL.Replace("@TransportAreaId = NULL", "@TransportAreaId = " + TransportAreaId);
            }

            // VAT id from VatComboItems.
            if (!ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(VatId))
            {
                rawSQL.Replace("@VatId = NULL", "@VatId = " + VatId);
            }

            // Certification id from CertificationsComboItems.
            if (!ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(CertificationId))
            {
                rawSQL.Replace("@CertificationId = NULL", "@CertificationId = " + CertificationId);
            }

            // Conai codification id, handled like the other ids.
            if (!ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(ConaiCodificationId))
            {
                rawSQL.Replace("@ConaiCodificationId = NULL", "@ConaiCodificationId = " + ConaiCodificationId);
            }

            // Series id; written whenever set, whether or not the series combo is visible.
            if (!ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(SeriesId))
            {
                rawSQL.Replace("@SeriesId = NULL", "@SeriesId = " + SeriesId);
            }

            // Receives key 1 or 2 from CustomerIssueDateStates; the null "show all" key leaves the
            // placeholder.
            if (!ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(CustomerIssueDateState))
            {
                rawSQL.Replace("@CustomerIssueDateState = NULL", "@CustomerIssueDateState = " + CustomerIssueDateState);
            }

            // Carrier id chosen through the carriers search list.
            if (!ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(CarrierId))
            {
                rawSQL.Replace("@CarrierId = NULL", "@CarrierId = " + CarrierId);
            }

            // Tested against null rather than with IsNullOrZero, because every enum member,
            // including All, carries a meaning.
            if (InvoiceFilterValue != null)
            {
                // The enum is cast to its underlying integer, and that number is what the SQL
                // receives.
                rawSQL.Replace("@InvoiceFilterValue = NULL", "@InvoiceFilterValue = " + (int)InvoiceFilterValue.Value);
            }

            // With no business units selected the commented INSERT stays in place and
            // @BusinessUnitIds stays empty.
            if (BusinessUnitSelectionViewModel.SelectedIds.Any())
            {
                List<string> businessUnitIds = new List<string>();

                foreach (int id in BusinessUnitSelectionViewModel.SelectedIds)
                {
                    // Each id is wrapped in parentheses so the joined text forms a multi-row
                    // VALUES list.
                    businessUnitIds.Add("(" + id + ")");
                }

                // Ids 4 and 9 produce "INSERT INTO @BusinessUnitIds(Id) VALUES (4), (9)", with the
                // leading "--" removed.
                rawSQL.Replace("--INSERT INTO @BusinessUnitIds(Id) VALUES ()", "INSERT INTO @BusinessUnitIds(Id) VALUES " + string.Join(", ", businessUnitIds));
            }

            // Destinations selected in the customer-dependent list are written the same way as the
            // business units.
            if (DestinationSelectionViewModel.SelectedIds.Any())
            {
                List<string> destinationIds = new List<string>();

                foreach (int id in DestinationSelectionViewModel.SelectedIds)
                {
                    destinationIds.Add("(" + id + ")");
                }

                // Uncomments the destination INSERT with the collected rows, for example "VALUES
                // (12), (15)".
                rawSQL.Replace("--INSERT INTO @DestinationIds(Id) VALUES ()", "INSERT INTO @DestinationIds(Id) VALUES " + string.Join(", ", destinationIds));
            }

            // Any placeholder not replaced above stays in the returned text exactly as the
            // template had it.
            return rawSQL.ToString();
        }

        /// <summary>
        /// Refreshes the export command state when the validation tick elapses.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            // Raised on every validation tick so the export button re-queries CanExportCrystal;
            // that check reads the disk and runs the validator each time it is queried.
            ExportCrystalCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Gets or sets the product transaction row models.
        /// </summary>
        public ObservableCollection<ProductTransactionRowModel> ProductTransactionRowModels
        {
            // Plain backing-field property; only assigning a new collection raises this
            // notification, while edits inside the collection are reported by ObservableCollection
            // itself.
            get { return _productTransactionRowModels; }
            set
            {
                _productTransactionRowModels = value;
                NotifyPropertyChanged("ProductTransactionRowModels");
            }
        }

        /// <summary>
        /// Gets the crystal repport template.
        /// </summary>
        public override List<CrystalTemplate> CrystalTemplates
        {
            get
            {
                // The list and its file-existence checks run only on the first read, so a template
                // file added later is not picked up by this instance.
                if (_crystalTemplates == null)
                {
                    _crystalTemplates = new List<CrystalTemplate>();
                    // Template 1 is always listed; it is the same file CanExportCrystal requires
                    // before export is allowed.
                    CrystalTemplate crystalTemplate = new CrystalTemplate(1, "Template 1", Properties.Resources.Crystals_TurnoverProductTransactionRowsReport_Description, "TurnoverProductTransactionRowsReport\\TurnoverProductTransactionRowsCrystal.rpt");
                    _crystalTemplates.Add(crystalTemplate);

                    // The group-by-customer template is always listed, even when its file is
                    // missing; ExportCrystal recognises it by comparing full paths.
                    CrystalTemplate crystalTemplate2 = new CrystalTemplate(2, "Template 2", Properties.Resources.Crystals_TurnoverProductTransactionRowsGroupByCustomerReport_Description, "TurnoverProductTransactionRowsReport\\TurnoverProductTransactionRowsGroupByCustomerCrystal.rpt");
                    _crystalTemplates.Add(crystalTemplate2);

                    // Whether the group-by-customer file exists decides the numbers given to the
                    // following templates: when it is missing, commission, rankings and recap get
                    // 2, 3 and 4; when it is present they get 3, 4 and 5.
                    if (!ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\TurnoverProductTransactionRowsReport\\TurnoverProductTransactionRowsGroupByCustomerCrystal.rpt"))
                    {
                        // In this branch the commission template takes number 2 and the label
                        // "Template 2".
                        CrystalTemplate crystalTemplate3 = new CrystalTemplate(2, "Template 2", Properties.Resources.Crystals_CommissionTurnoverProductTransactionRowsReport_Description, "TurnoverProductTransactionRowsReport\\CommissionTurnoverProductTransactionRowsCrystal.rpt");
                        _crystalTemplates.Add(crystalTemplate3);

                        // The customer rankings template is listed only if its file is present in
                        // the client template folder.
                        if (ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\TurnoverProductTransactionRowsReport\\TurnoverProductTransactionRowsCustomerRankingsCrystal.rpt"))
                        {
                            CrystalTemplate crystalTemplate4 = new CrystalTemplate(3, "Template 3", Properties.Resources.Crystals_TurnoverProductTransactionRowsCustomerRankingsCrystal_Description, "TurnoverProductTransactionRowsReport\\TurnoverProductTransactionRowsCustomerRankingsCrystal.rpt");
                            _crystalTemplates.Add(crystalTemplate4);
                        }

                        // The recap template is also conditional on its file; the variable name is
                        // reused because each if block has its own scope.
                        if (ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\TurnoverProductTransactionRowsReport\\TurnoverProductTransactionRowsRecapCrystal.rpt"))
                        {
                            CrystalTemplate crystalTemplate4 = new CrystalTemplate(4, "Template 4", Properties.Resources.Crystals_TurnoverProductTransactionRowsRecapCrystal_Description, "TurnoverProductTransactionRowsReport\\TurnoverProductTransactionRowsRecapCrystal.rpt");
                            _crystalTemplates.Add(crystalTemplate4);
                        }
                    }
                    else
                    {
                        // With the group-by-customer file present, commission becomes number 3,
                        // following templates 1 and 2.
                        CrystalTemplate crystalTemplate3 = new CrystalTemplate(3, "Template 3", Properties.Resources.Crystals_CommissionTurnoverProductTransactionRowsReport_Description, "TurnoverProductTransactionRowsReport\\CommissionTurnoverProductTransactionRowsCrystal.rpt");
                        _crystalTemplates.Add(crystalTemplate3);

                        // Rankings takes number 4 in this branch, if its file exists.
                        if (ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\TurnoverProductTransactionRowsReport\\TurnoverProductTransactionRowsCustomerRankingsCrystal.rpt"))
                        {
                            CrystalTemplate crystalTemplate4 = new CrystalTemplate(4, "Template 4", Properties.Resources.Crystals_TurnoverProductTransactionRowsCustomerRankingsCrystal_Description, "TurnoverProductTransactionRowsReport\\TurnoverProductTransactionRowsCustomerRankingsCrystal.rpt");
                            _crystalTemplates.Add(crystalTemplate4);
                        }

                        // Recap takes number 5 in this branch, if its file exists.
                        if (ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\TurnoverProductTransactionRowsReport\\TurnoverProductTransactionRowsRecapCrystal.rpt"))
                        {
                            CrystalTemplate crystalTemplate4 = new CrystalTemplate(5, "Template 5", Properties.Resources.Crystals_TurnoverProductTransactionRowsRecapCrystal_Description, "TurnoverProductTransactionRowsReport\\TurnoverProductTransactionRowsRecapCrystal.rpt");
                            _crystalTemplates.Add(crystalTemplate4);
                        }
                    }
                }

                // Returns the cached list; callers share this same List instance.
                return _crystalTemplates;
            }
        }

        /// <summary>
        /// Determines whether this instance can export crystal.
        /// </summary>
        public override bool CanExportCrystal()
        {
            // Only the main template's file is checked; without it export is disabled whichever
            // template would be chosen.
            if (!ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\TurnoverProductTransactionRowsReport\\TurnoverProductTransactionRowsCrystal.rpt"))
            {
                return false;
            }
            // With the file present, the result depends only on the filter validator.
            return ValidateFilter();
        }

        /// <summary>
        /// Exports the crystal report.
        /// </summary>
        public override async void ExportCrystal()
        {
            // The base class supplies the chosen template's full path; a null or empty path opens
            // nothing.
            string templatePath = await GetCrystalTemplatePath();

            if (!string.IsNullOrEmpty(templatePath))
            {
                // An exact, case-sensitive string comparison: the group-by-customer viewer is used
                // only when the path matches the client folder plus this relative path character
                // for character; any other path goes to the general viewer.
                if (templatePath.Equals(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\TurnoverProductTransactionRowsReport\\TurnoverProductTransactionRowsGroupByCustomerCrystal.rpt"))
                {
                    // Receives the current filter values, apart from the invoice payment date
                    // range; the checked state ids are collected again at this moment, so they
                    // match the SQL rewrite only if nothing changed in between.
                    TurnoverProductTransactionRowsReportGroupByCustomerCrystalViewerViewModel viewModel = new TurnoverProductTransactionRowsReportGroupByCustomerCrystalViewerViewModel(templatePath, ProductTransactionRowsProductFilterId,
    StartDate, EndDate, StartInvoiceDate, EndInvoiceDate, CustomerId, SalesAgentId, CommercialId, ProductGroupId, ProductId, ProductCategoryId,
    CutterId, CityId, TransportAreaId, VatId, InvoiceFilterValue, CertificationId,
    ProductTransactionStateModels.Where(x => x.IsChecked).Select(x => x.Entity.Id).ToList(),
    BusinessUnitSelectionViewModel.SelectedIds, DestinationSelectionViewModel.SelectedIds, SeriesId, CarrierId, CustomerIssueDateState);

                    // Both branches open the viewer maximized and centered, with manual sizing so
                    // the maximized state is not overridden by content size.
                    WindowsManager.OpenWindow(new CrystalViewerWindow(viewModel) { SizeToContent = SizeToContent.Manual, WindowStartupLocation = WindowStartupLocation.CenterScreen, WindowState = WindowState.Maximized }, "Views.MainWindow.Menu.Items.TurnoverProductTransactionRowsReport.Text");
                }
                else
                {
                    // The general viewer also receives StartInvoicePaymentDate and
                    // EndInvoicePaymentDate, placed between the invoice dates and the customer id.
                    TurnoverProductTransactionRowsReportCrystalViewerViewModel viewModel = new TurnoverProductTransactionRowsReportCrystalViewerViewModel(templatePath, ProductTransactionRowsProductFilterId,
    StartDate, EndDate, StartInvoiceDate, EndInvoiceDate, StartInvoicePaymentDate, EndInvoicePaymentDate, CustomerId, SalesAgentId, CommercialId, ProductGroupId, ProductId, ProductCategoryId,
    CutterId, CityId, TransportAreaId, VatId, InvoiceFilterValue, CertificationId,
    ProductTransactionStateModels.Where(x => x.IsChecked).Select(x => x.Entity.Id).ToList(),
    BusinessUnitSelectionViewModel.SelectedIds, DestinationSelectionViewModel.SelectedIds, SeriesId, CarrierId, CustomerIssueDateState);

                    WindowsManager.OpenWindow(new CrystalViewerWindow(viewModel) { SizeToContent = SizeToContent.Manual, WindowStartupLocation = WindowStartupLocation.CenterScreen, WindowState = WindowState.Maximized }, "Views.MainWindow.Menu.Items.TurnoverProductTransactionRowsReport.Text");
                }
            }
        }

        /// <summary>
        /// Validates the filter.
        /// </summary>
        public override bool ValidateFilter()
        {
            // The validator is created on the first validation and reused afterwards.
            if (Validator == null)
            {
                Validator = new TurnoverProductTransactionRowsReportValidator();
            }

            // Base Validate runs the validator against this view model; its result also drives
            // CanExportCrystal.
            return Validate();
        }

        #endregion
    }
}
