/*
 * Connects the BOM editor's buttons to handler methods and builds the dynamic search lists the
 * editor uses to pick customers, destinations and suppliers. Each command property creates its
 * DelegateCommand on first read, stores it in a backing field and returns that same instance on
 * later reads. The customer search's selection callback enables the destination search and filters
 * it, so choosing a customer decides which destinations can be offered. The purchase supplier
 * search is limited to suppliers found in non-deleted quality catalogs unless ShowAllSuppliers is
 * true, and that flag is read every time the filter runs. The remaining fields hold combo box
 * items, child list view models and flags.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.BomComponents;
using ERP.Core.ViewModels.BomScoreTypes;
using ERP.Core.ViewModels.Boms.BomAlternativeCycles;
using ERP.Core.ViewModels.CustomersDestinations;
using ERP.Core.ViewModels.LinkedProductions;
using ERP.Core.ViewModels.ProductDepositAlarmStocks;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain;
using ERP.Domain.Extensions;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Qualities;
using System.Windows;
using System.Windows.Forms;
using MongoDB.Driver;
using ERP.Core.UserControls.Projects;
using Newtonsoft.Json;
using ERP.Core.ViewModels.FefcoBoxes;
using ERP.Core.ViewModels.ProductCategories;
using ERP.Core.ViewModels.ProductLines;
using System.Data.Entity.Core;
using ERP.Core.UserControls.ApplicationFunctionalities;

namespace ERP.Core.ViewModels
{
    public partial class BomEditViewModel : BaseEditViewModel<BomModel, Bom>
    {
        #region DelegateCommands

        /// <summary>
        /// Null until ComparePricesCommand is first read. From then on it holds the cached command.
        /// </summary>
        private DelegateCommand _comparePricesCommand;

        public DelegateCommand ComparePricesCommand
        {
            get
            {
                // The parameter is converted with "as int?", so any argument that is not an int
                // reaches both delegates as null, and CanComparePrices then rejects it.
                if (_comparePricesCommand == null)
                {
                    _comparePricesCommand = new DelegateCommand(
                         param => ComparePrices(param as int?),
                         param => CanComparePrices(param as int?)
                     );
                }
                return _comparePricesCommand;
            }
        }

        /// <summary>
        /// Rejects null and zero ids. ComparePrices reads value.Value without a check, so it relies
        /// on receiving a non-null id.
        /// </summary>
        private bool CanComparePrices(int? value)
        {
            return !value.IsNullOrZero();
        }

        private void ComparePrices(int? value)
        {
            // Opens a short-lived context on the selected connection string, separate from the
            // view model's DbContext. Entities read here stop being tracked when the using block
            // ends.
            using (var erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // First throws if no quality has this id. A missing id therefore fails here,
                // before any window opens.
                var quality = erpContext.Qualities.First(x => x.Id == value.Value);

                // A non-virtual quality that is also the BOM detail's production quality opens the
                // raw material restrictions view for the whole BOM entity. Any other quality opens
                // the generic compare view. This check assumes Model.Entity.BomDetail is not null.
                if (quality.Type != QualityType.Virtual && quality.Id == Model.Entity.BomDetail.ProductionQualityId)
                {
                    WindowsManager.OpenWindow(new Child(new UserControls.Boms.Common.BomRawMaterialRestrictions(Model.Entity)), "Qualities.QualitiesEditableList.ComparePrices.Label");
                }
                else
                {
                    // Loads the same quality again with FirstOrDefault and wraps it in a
                    // one-element list, because the compare view takes a list of qualities. For
                    // example, selecting quality 5 passes a list holding only quality 5.
                    var selectedQualities = new List<Quality> { erpContext.Qualities.FirstOrDefault(x => x.Id == value.Value) };

                    // SizeToContent.Manual lets the explicit Width and Height take effect. Both
                    // are 60% of the primary screen's working area, so a 1920x1040 area gives a
                    // 1152x624 window.
                    var window = new Child(new QualitiesCompareView(selectedQualities, 1, 1000, 1000))
                    {
                        SizeToContent = SizeToContent.Manual,
                        Width = Screen.PrimaryScreen.WorkingArea.Width * 0.6,
                        Height = Screen.PrimaryScreen.WorkingArea.Height * 0.6
                    };

                    // Uses the same label key string as the restrictions branch.
                    WindowsManager.OpenWindow(window, "Qualities.QualitiesEditableList.ComparePrices.Label");
                }
            }
        }

        #endregion

        #region Delegate Commands

        private DelegateCommand _openEstimatesBuilderCommand;

        public DelegateCommand OpenEstimatesBuilderCommand
        {
            get
            {
                if (_openEstimatesBuilderCommand == null)
                {
                    // The argument is converted with "as BomModel", so a parameter of any other
                    // type reaches both OpenEstimatesBuilder and CanOpenEstimatesBuilder as null.
                    _openEstimatesBuilderCommand = new DelegateCommand(
                         param => OpenEstimatesBuilder(param as BomModel),
                         param => CanOpenEstimatesBuilder(param as BomModel)
                     );
                }
                return _openEstimatesBuilderCommand;
            }
        }

        #endregion

        #region Delegate Commands

        private DelegateCommand _openProductCustomerReferencesCommand;

        public DelegateCommand OpenProductCustomerReferencesCommand
        {
            get
            {
                if (_openProductCustomerReferencesCommand == null)
                {
                    // No CanExecute delegate is supplied and the parameter is ignored. The command
                    // depends only on the view model's own state.
                    _openProductCustomerReferencesCommand = new DelegateCommand(
                         param => OpenProductCustomerReferences()
                     );
                }
                return _openProductCustomerReferencesCommand;
            }
        }

        #endregion

        #region ImportLastDeletedMachinePalletizingData

        private DelegateCommand _importLastDeletedMachinePalletizingDataCommand;

        public DelegateCommand ImportLastDeletedMachinePalletizingDataCommand
        {
            get
            {
                if (_importLastDeletedMachinePalletizingDataCommand == null)
                {
                    // The execute delegate calls ImportLastDeletedMachinePalletizingData, while
                    // availability is checked by CanImportLastDeletedMachineData.
                    _importLastDeletedMachinePalletizingDataCommand = new DelegateCommand(
                         param => ImportLastDeletedMachinePalletizingData(),
                         param => CanImportLastDeletedMachineData()
                     );
                }
                return _importLastDeletedMachinePalletizingDataCommand;
            }
            // Unlike most commands here, this one has a setter. Assigning null makes the next get
            // build a fresh command.
            set
            {
                _importLastDeletedMachinePalletizingDataCommand = value;
            }
        }

        #endregion

        #region OpenBomRecap

        private DelegateCommand _openBomRecapCommand;

        public DelegateCommand OpenBomRecapCommand
        {
            get
            {
                if (_openBomRecapCommand == null)
                {
                    // Both delegates ignore the parameter and work on the BOM currently being
                    // edited.
                    _openBomRecapCommand = new DelegateCommand(
                         param => OpenBomRecap(),
                         param => CanOpenBomRecap()
                     );
                }
                return _openBomRecapCommand;
            }
        }
        #endregion

        #region Conversione BOM - Stima

        private DelegateCommand _convertFromEstimateBomCommand;

        public DelegateCommand ConvertFromEstimateBomCommand
        {
            get
            {
                if (_convertFromEstimateBomCommand == null)
                {
                    // Both delegates ignore the parameter. Whether the conversion is allowed is
                    // decided entirely by CanConvertFromEstimateBom.
                    _convertFromEstimateBomCommand = new DelegateCommand(
                         param => ConvertFromEstimateBom(),
                         param => CanConvertFromEstimateBom()
                     );
                }
                return _convertFromEstimateBomCommand;
            }
        }
        #endregion

        #region Import PalletTypes

        private DelegateCommand _importDestinationOrCustomerPalletTypeCommand;

        public DelegateCommand ImportDestinationOrCustomerPalletTypeCommand
        {
            get
            {
                if (_importDestinationOrCustomerPalletTypeCommand == null)
                {
                    // Both delegates ignore the parameter passed by the binding.
                    _importDestinationOrCustomerPalletTypeCommand = new DelegateCommand(
                         param => ImportDestinationOrCustomerPalletType(),
                         param => CanImportDestinationOrCustomerPalletType()
                     );
                }
                return _importDestinationOrCustomerPalletTypeCommand;
            }
        }
        #endregion

        #region PopulatePalletInformationsFromCutter

        private DelegateCommand _populatePalletInformationsFromCutterCommmand;

        public DelegateCommand PopulatePalletInformationsFromCutterCommand
        {
            get
            {
                if (_populatePalletInformationsFromCutterCommmand == null)
                {
                    // This command uses a direct cast instead of "as". A null parameter passes
                    // through as null, but a parameter of another type throws InvalidCastException
                    // in both the execute and CanExecute delegates.
                    _populatePalletInformationsFromCutterCommmand = new DelegateCommand(
                         param => PopulatePalletInformationsFromCutter((BomRoutingModel)param),
                         param => CanPopulatePalletInformationsFromCutter((BomRoutingModel)param)
                     );
                }
                return _populatePalletInformationsFromCutterCommmand;
            }
        }

        #endregion

        #region PopulateObjectInBoxInformationsFromCutter

        private DelegateCommand _populateObjectInBoxInformationsFromCutterCommmand;

        public DelegateCommand PopulateObjectInBoxInformationsFromCutterCommmand
        {
            get
            {
                if (_populateObjectInBoxInformationsFromCutterCommmand == null)
                {
                    // Uses the same direct cast to BomRoutingModel as the pallet command. Bindings
                    // must use the property name exactly as it is spelled here.
                    _populateObjectInBoxInformationsFromCutterCommmand = new DelegateCommand(
                         param => PopulateObjectInBoxInformationsFromCutter((BomRoutingModel)param),
                         param => CanPopulateObjectInBoxInformationsFromCutter((BomRoutingModel)param)
                     );
                }
                return _populateObjectInBoxInformationsFromCutterCommmand;
            }
        }

        #endregion

        #region CalculateFefcoBoxDimensions


        private DelegateCommand _calculateFefcoBoxDimensionsCommand;

        public DelegateCommand CalculateFefcoBoxDimensionsCommand
        {
            get
            {
                if (_calculateFefcoBoxDimensionsCommand == null)
                {
                    // Both delegates ignore the parameter, so dimensions are calculated from the
                    // view model's current state.
                    _calculateFefcoBoxDimensionsCommand = new DelegateCommand(
                        param => CalculateFefcoBoxDimensions(),
                        param => CanCalculateFefcoBoxDimensions()
                        );
                }
                return _calculateFefcoBoxDimensionsCommand;
            }
        }
        #endregion

        #region CalculatePallet

        private DelegateCommand _calculatePalletDimensionsCommand;

        public DelegateCommand CalculatePalletDimensionsCommand
        {
            get
            {
                if (_calculatePalletDimensionsCommand == null)
                {
                    // The parameter is ignored. CanCalculatePalletDimensions alone decides whether
                    // the command is enabled.
                    _calculatePalletDimensionsCommand = new DelegateCommand(
                        param => CalculatePalletDimensions(),
                        param => CanCalculatePalletDimensions()
                        );
                }
                return _calculatePalletDimensionsCommand;
            }
        }

        #endregion

        #region RecalculateConaiWeight

        private DelegateCommand _recalculateConaiWeightCommand;

        public DelegateCommand RecalculateConaiWeightCommand
        {
            get
            {
                if (_recalculateConaiWeightCommand == null)
                {
                    // The parameter is ignored. The recalculation works on the BOM being edited.
                    _recalculateConaiWeightCommand = new DelegateCommand(
                        param => RecalculateConaiWeight(),
                        param => CanRecalculateConaiWeight()
                        );
                }
                return _recalculateConaiWeightCommand;
            }
        }

        #endregion

        #region BomAttachments

        private DelegateCommand _viewBomAttachmentsCommand;

        public DelegateCommand ViewBomAttachmentsCommand
        {
            get
            {
                if (_viewBomAttachmentsCommand == null)
                {
                    // Has no CanExecute delegate. The bound argument is converted with "as
                    // BomModel" and reaches ViewBomAttachments as null when it is not a BomModel.
                    _viewBomAttachmentsCommand = new DelegateCommand(
                        param => ViewBomAttachments(param as BomModel)
                        );
                }

                return _viewBomAttachmentsCommand;
            }
        }

        #endregion

        #region BomNotesSummary

        private DelegateCommand _openBomNotesSummaryCommand;

        public DelegateCommand OpenBomNotesSummaryCommand
        {
            get
            {
                if (_openBomNotesSummaryCommand == null)
                {
                    // Has no CanExecute delegate and ignores the parameter.
                    _openBomNotesSummaryCommand = new DelegateCommand(
                        param => OpenBomNotesSummary()
                        );
                }

                return _openBomNotesSummaryCommand;
            }
        }

        #endregion

        #region Crea ordine

        private DelegateCommand _createOrderCommand;

        public DelegateCommand CreateOrderCommand
        {
            get
            {
                if (_createOrderCommand == null)
                {
                    // The same converted BomModel, or null, goes to both CreateOrder and
                    // CanCreateOrder.
                    _createOrderCommand = new DelegateCommand(
                        param => CreateOrder(param as BomModel),
                        param => CanCreateOrder(param as BomModel)
                        );
                }

                return _createOrderCommand;
            }
        }

        #endregion

        #region LinkedPrototypeHistory

        private DelegateCommand _openPrototypeHistoryCommand;

        public DelegateCommand OpenPrototypeHistoryCommand
        {
            get
            {
                if (_openPrototypeHistoryCommand == null)
                {
                    // The parameter is ignored by both delegates.
                    _openPrototypeHistoryCommand = new DelegateCommand(
                         param => OpenPrototypeHistory(),
                         param => CanOpenPrototypeHistory()
                     );
                }
                return _openPrototypeHistoryCommand;
            }
        }

        #endregion

        #region Linked productions

        private DelegateCommand _openLinkedProductionsCommand;

        public DelegateCommand OpenLinkedProductionsCommand
        {
            get
            {
                if (_openLinkedProductionsCommand == null)
                {
                    // The parameter is ignored. Enablement comes from CanOpenLinkedProductions.
                    _openLinkedProductionsCommand = new DelegateCommand(
                         param => OpenLinkedProductions(),
                         param => CanOpenLinkedProductions()
                     );
                }
                return _openLinkedProductionsCommand;
            }
        }

        #endregion

        #region BomVersions

        private DelegateCommand _openBomVersionsHistoryCommand;

        public DelegateCommand OpenBomVersionsHistoryCommand
        {
            get
            {
                if (_openBomVersionsHistoryCommand == null)
                {
                    // The parameter is ignored by both delegates.
                    _openBomVersionsHistoryCommand = new DelegateCommand(
                         param => OpenBomVersionsHistory(),
                         param => CanOpenBomVersionsHistory()
                     );
                }
                return _openBomVersionsHistoryCommand;
            }
        }

        #endregion

        #region Importa palletizzazione da Prototipo

        private DelegateCommand _importPrototypePalletizingDataCommand;

        public DelegateCommand ImportPrototypePalletizingDataCommand
        {
            get
            {
                if (_importPrototypePalletizingDataCommand == null)
                {
                    // The parameter is ignored. CanImportPrototypePalletizingData decides whether
                    // the import is offered.
                    _importPrototypePalletizingDataCommand = new DelegateCommand(
                         param => ImportPrototypePalletizingData(),
                         param => CanImportPrototypePalletizingData()
                     );
                }
                return _importPrototypePalletizingDataCommand;
            }
        }


        #endregion

        #region BomDetailBctValues

        private DelegateCommand _openBomDetailBctValuesCommand;

        public DelegateCommand OpenBomDetailBctValuesCommand
        {
            get
            {
                if (_openBomDetailBctValuesCommand == null)
                {
                    // The parameter is ignored by both delegates.
                    _openBomDetailBctValuesCommand = new DelegateCommand(
                         param => OpenBomDetailBctValues(),
                         param => CanOpenBomDetailBctValues()
                     );
                }
                return _openBomDetailBctValuesCommand;
            }
        }


        #endregion

        #region BomStatusesHistory

        private DelegateCommand _openBomStatusesHistoryCommand;

        public DelegateCommand OpenBomStatusesHistoryCommand
        {
            get
            {
                if (_openBomStatusesHistoryCommand == null)
                {
                    // Has no CanExecute delegate, so the command never disables itself.
                    _openBomStatusesHistoryCommand = new DelegateCommand(
                         param => OpenBomStatusesHistory()
                     );
                }
                return _openBomStatusesHistoryCommand;
            }
        }

        #endregion

        #region ViewModels

        /// <summary>
        /// Ricerca dinamica dei clienti
        /// </summary>
        private CustomersView.CustomersDynaSearchListViewModel _customersSearchListViewModel;
        public CustomersView.CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // The search is created with the model's current customer as the initial
                    // selection and the editor's Window as its owner.
                    _customersSearchListViewModel = new CustomersView.CustomersDynaSearchListViewModel(Model.CustomerId, Window);

                    // Runs whenever the selected customer changes. A non-null customer enables the
                    // destination search and narrows it to that customer. A null customer clears
                    // Model.DestinationId and disables the destination search, so no stale
                    // destination stays on the BOM.
                    _customersSearchListViewModel.OnSelectedModelChanged = new Action<CustomerDynaSearchItem>(customerItem =>
                    {
                        if (customerItem != null)
                        {
                            CustomersDestinationsSearchIsEnabled = true;

                            // Reading this property may create the destination search, which adds
                            // its own filter on Model.Entity.CustomerId. Clear removes that filter
                            // and any filter left by a previous customer. Without it the
                            // predicates would pile up: choosing customer 12 and then 30 would
                            // require CustomerId to equal both, and no rows would match.
                            CustomersDestinationsSearchListViewModel.DefaultWhereExpressions.Clear();
                            // The lambda captures customerItem, so the filter stays tied to the
                            // customer selected in this call.
                            CustomersDestinationsSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerId == customerItem.Id);
                        }
                        else
                        {
                            Model.DestinationId = null;
                            CustomersDestinationsSearchIsEnabled = false;
                        }
                    });

                    // Users cannot add new customers from this search.
                    _customersSearchListViewModel.CanAddPermission = false;
                }
                return _customersSearchListViewModel;
            }
            // Assigning null makes the next get rebuild the search and attach the selection
            // callback again.
            set { _customersSearchListViewModel = value; }
        }

        private CustomersDestinationsDynaSearchListViewModel _customersDestinationsSearchListViewModel;
        public CustomersDestinationsDynaSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel == null)
                {
                    // Uses null-propagation so that a missing entity, BomDetail or destination all
                    // become 0.
                    var selectedId = Model.Entity?.BomDetail?.DestinationId ?? 0;
                    var selectedItem = 0;
                    // The cast to int? allows the IsNullOrZero extension to be used. When there is
                    // no destination, selectedItem stays 0 and no query runs.
                    if (!((int?)selectedId).IsNullOrZero())
                    {
                        // Converts the BOM's DestinationId into the Id of the matching non-deleted
                        // customer-destination row, which is the key this search list selects by.
                        // For example, DestinationId 7 stored in a row with Id 42 gives
                        // selectedItem 42. If no row matches, FirstOrDefault returns 0.
                        selectedItem = DbContext.CustomersDestinations.Where(x => x.DestinationId == selectedId && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                    }

                    _customersDestinationsSearchListViewModel = new CustomersDestinationsDynaSearchListViewModel(selectedItem, Window);

                    // The lambda reads Model.Entity.CustomerId when it is evaluated, not when it
                    // is added. The customer selection callback may later replace this filter.
                    _customersDestinationsSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerId == Model.Entity.CustomerId);
                }
                return _customersDestinationsSearchListViewModel;
            }
            set { _customersDestinationsSearchListViewModel = value; }
        }

        /// <summary>
        /// Flag per mostrare tutti i fornitori in ricerca
        /// </summary>
        private bool _showAllSuppliers;
        public bool ShowAllSuppliers
        {
            // Plain flag. The supplier filter predicate reads it each time that predicate runs.
            get { return _showAllSuppliers; }
            set
            {
                _showAllSuppliers = value;
                // The name is passed as a literal string, so it must stay identical to the
                // property name for bindings to refresh.
                NotifyPropertyChanged("ShowAllSuppliers");
            }
        }

        /// <summary>
        /// Ricerca dinamica dei fornitori - Se ShowAllSuppliers è false, mostra i fornitori presenti nei cataloghi delle mescole.
        /// </summary>
        private SuppliersView.SuppliersDynaSearchListViewModel _purchaseSuppliersSearchListViewModel;
        public SuppliersView.SuppliersDynaSearchListViewModel PurchaseSuppliersSearchListViewModel
        {
            get
            {
                if (_purchaseSuppliersSearchListViewModel == null)
                {
                    // Uses PurchaseSupplierId as the initial selection, or 0 when it is null.
                    _purchaseSuppliersSearchListViewModel = new SuppliersView.SuppliersDynaSearchListViewModel(Model.PurchaseSupplierId ?? 0, Window);
                    // Users cannot add new suppliers from this search.
                    _purchaseSuppliersSearchListViewModel.CanAddPermission = false;

                    // Loads the distinct supplier ids of non-deleted catalogs that have a
                    // supplier. ToList runs the query once, when the search is created, and
                    // catalogs changed later are not seen until this view model is rebuilt.
                    var qualityCatalogSuppliers = DbContext.QualityCatalogs
                        .Where(x => !x.IsDeleted && x.SupplierId != null).Select(x => x.SupplierId.Value).Distinct().ToList();

                    // If the BOM already has a supplier that is absent from every catalog,
                    // ShowAllSuppliers is switched on so the current selection still passes the
                    // filter. For example, supplier 9 with catalog suppliers [3, 5] sets the flag
                    // to true.
                    if (!Model.PurchaseSupplierId.IsNullOrZero())
                    {
                        if (!qualityCatalogSuppliers.Contains(Model.PurchaseSupplierId.Value))
                        {
                            ShowAllSuppliers = true;
                        }
                    }

                    // The predicate reads ShowAllSuppliers every time it is evaluated. Toggling
                    // the flag later therefore widens or narrows the results without rebuilding
                    // the search, while the captured id list stays the same.
                    _purchaseSuppliersSearchListViewModel.DefaultWhereExpressions.Add(x => ShowAllSuppliers || qualityCatalogSuppliers.Contains(x.Id));
                }
                return _purchaseSuppliersSearchListViewModel;
            }
            set { _purchaseSuppliersSearchListViewModel = value; }
        }


        private SuppliersView.SuppliersDynaSearchListViewModel _purchaseSuppliersSearchListViewModelFinishedGood;
        public SuppliersView.SuppliersDynaSearchListViewModel PurchaseSuppliersSearchListViewModelFinishedGood
        {
            get
            {
                if (_purchaseSuppliersSearchListViewModelFinishedGood == null)
                {
                    // The initial selection comes from BomDetail.SupplierId, or 0. Model.Entity is
                    // dereferenced without a null check, so it must be set before this property is
                    // read. Unlike the purchase supplier search, this one adds no catalog filter.
                    _purchaseSuppliersSearchListViewModelFinishedGood = new SuppliersView.SuppliersDynaSearchListViewModel(Model.Entity.BomDetail?.SupplierId ?? 0, Window);
                    // Users cannot add new suppliers from this search either.
                    _purchaseSuppliersSearchListViewModelFinishedGood.CanAddPermission = false;
                }
                return _purchaseSuppliersSearchListViewModelFinishedGood;
            }
            set { _purchaseSuppliersSearchListViewModelFinishedGood = value; }
        }

        /// <summary>
        /// Ricerca dinamica delle mescole
        /// </summary>
        private QualitiesView.QualitiesDynaSearchListViewModel _productionQualitiesSearchListViewModel;

        /// <summary>
        /// Ricerca dinamica dei prodotti
        /// </summary>
        private ProductsView.ProductsDynaSearchListViewModel _qualityProductsDynaSearchListViewModel;

        /// <summary>
        /// Ricerca dinamica delle mescole richieste
        /// </summary>
        private QualitiesView.QualitiesDynaSearchListViewModel _requestQualitiesSearchListViewModel;

        /// <summary>
        /// Ricerca dinamica scatole FEFCO
        /// </summary>
        private FefcoBoxesDynaSearchListViewModel _fefcoBoxesSearchListViewModel;

        /// <summary>
        /// PalletTypes search
        /// </summary>
        private PalletTypesSearchListViewModel _palletTypesSearchListViewModel;

        /// <summary>
        /// Ricerca dinamica categoria prodotti
        /// </summary>
        private ProductCategoriesDynaSearchListViewModel _productCategoriesSearchListViewModel;

        /// <summary>
        /// Ricerca dinamica linea prodotto
        /// </summary>
        private ProductLinesDynaSearchListViewModel _productLinesDynaSearchList;

        private CustomersSearchListViewModel _invoiceCustomersSearchList;

        #endregion

        /// <summary>
        /// Combo box item maps. The two label-type maps use string keys and all the others use int
        /// keys, with display text as the value.
        /// </summary>
        private Dictionary<string, string> _standardLabelTypesComboItems;
        private Dictionary<string, string> _customLabelTypesComboItems;
        private Dictionary<int, string> _userComboItems;
        private Dictionary<int, string> _wrappingTypesComboItems;
        private Dictionary<int, string> _strappingTypesComboItems;
        private Dictionary<int, string> _palletizerCodificationsComboItems;
        private Dictionary<int, string> _productStatusComboItems;
        private Dictionary<int, string> _vatComboItems;
        private Dictionary<int, string> _bomStatusComboItems;
        private Dictionary<int, string> _businessUnitsComboItems;
        private Dictionary<int, string> _productLinesComboItems;
        private Dictionary<int, string> _certificationComboItems;
        private Dictionary<int, string> _declarationsComboItems;
        private Dictionary<int, string> _recyclingCodesComboItems;
        private Dictionary<int, string> _conaiCodificationComboItems;
        private Dictionary<int, string> _sheetAvailabilityComboItems;
        private Dictionary<int, string> _boxSizePrintingComboItems;
        private Dictionary<int, string> _finishingComboItems;
        private Dictionary<int, string> _objectTypesComboItems;
        private Dictionary<int, string> _bottleCapacitiesComboItems;
        private Dictionary<int, string> _bottlesSchemasComboItems;

        /// <summary>
        /// Child view models for the inner lists and panels shown inside the BOM editor.
        /// </summary>
        private BomAlternativeCycleInnerEditableListViewModel _bomAlternativeCycleInnerEditableListViewModel;
        private ProductDepositAlarmStocksInnerEditableListViewModel _productDepositAlarmStocksInnerEditableListViewModel;
        private LinkedProductionsInnerEditableListViewModel _linkedProductionsInnerEditableListViewModel;
        private BomScoreTypesInnerViewModel _bomScoreTypesInnerViewModel;
        private BomRoutingEditViewModel _selectedBomRoutingEditViewModel;
        /// <summary>
        /// Plain flag, false until it is assigned.
        /// </summary>
        private bool _filterFromPrototype;
        private Boms.BomViewModelFieldsManagement _bomViewModelFieldsManagement;
        private BomComponentsInnerViewModel _bomComponentsInnerViewModel;
        private bool _canSeeCalculateFefcoBoxDimensionsButton;
        private string _calculateFefcoBoxDimensionsButtonTooltip;
        private Prototype _linkedPrototype;
        private Prototype _protoType;
        /// <summary>
        /// Nullable, so it has a third state besides true and false.
        /// </summary>
        private bool? _hasPrototypepallettization;
        private bool _isCalculateFefcoBoxDimensionsTooltipVisible;
        private string _calculateFefcoBoxDimensionsTooltip;
        private Product _firstCutter;
        private bool _isCreateOrderAvailable;
        /// <summary>
        /// Nullable, so it can hold no answer as well as true or false.
        /// </summary>
        private bool? _hasOrderPermission;
        private bool _isCreatingOrder;
        /// <summary>
        /// Records whether this view model has already been disposed.
        /// </summary>
        private bool _disposed;
    }
}
