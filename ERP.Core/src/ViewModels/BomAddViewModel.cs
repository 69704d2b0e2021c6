/*
 * Backs the screen that adds a new BOM. Search lists and lookup dictionaries are built on first
 * access, and the selection handlers on those lists rewrite each other's filters: a customer
 * narrows the destinations, and a production or request quality narrows the other quality list.
 * Commands cover the pallet, FEFCO box, prototype, cutter, CONAI weight, order, recap and BCT
 * actions, and OnValidationTickElapsed re-raises their enabled state on each tick. The FEFCO box
 * calculation reads fields through dotted property paths on this view model, substitutes them into
 * stored formulas, evaluates them with DataTable.Compute and writes the results back through the
 * same paths. Saving goes through Model.Save on the shared DbContext, may move the original BOM to
 * an out-of-production status, and then resets the cliché lists of each routing step.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Boms;
using ERP.Core.UserControls.Boms.Common;
using ERP.Core.UserControls.BomPalletSchemas;
using ERP.Core.UserControls.BomPalletTypes;
using ERP.Core.UserControls.CasesOrders;
using ERP.Core.UserControls.ProductCustomerReferences;
using ERP.Core.UserControls.Qualities;
using ERP.Core.ViewModels.BomComponents;
using ERP.Core.ViewModels.BomScoreTypes;
using ERP.Core.ViewModels.Boms.BomAlternativeCycles;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.CustomersDestinations;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.FefcoBoxes;
using ERP.Core.ViewModels.ProductCategories;
using ERP.Core.ViewModels.ProductDepositAlarmStocks;
using ERP.Core.ViewModels.ProductLines;
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.ViewModels.QualitiesView;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Database.DynaSearchs;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.ComboBoxItems;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Extensions;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;
using Cursors = System.Windows.Input.Cursors;
using System.ComponentModel;
using ERP.Core.ViewModels.Boms;
using ERP.Core.Properties;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View model for the screen that adds a new bill of materials. It binds customer, destination,
    /// quality, supplier, pallet type and FEFCO box pickers to the model, and runs the box and
    /// pallet calculations against the model and DbContext.
    /// </summary>
    public class BomAddViewModel : BaseAddViewModel<BomModel, Bom>
    {
        # region Properties

        private DelegateCommand _comparePricesCommand;
        /// <summary>
        /// Every command property below follows one pattern: the DelegateCommand is built on first
        /// read, cached in its backing field and then reused, so the lambdas capture this view
        /// model for its whole life.
        /// </summary>
        public DelegateCommand ComparePricesCommand
        {
            get
            {
                if (_comparePricesCommand == null)
                {
                    // The parameter is read with "as int?", so any value that is not a boxed int
                    // becomes null. CanComparePrices then passes that null to IsNullOrZero, and
                    // the result decides whether the command is enabled.
                    _comparePricesCommand = new DelegateCommand(
                        param =>
                        {
                            ComparePrices(param as int?);
                        },
                        param =>
                        {
                            return CanComparePrices(param as int?);
                        });
                }
                return _comparePricesCommand;
            }
        }
        /// <summary>
        /// Enables the comparison only for a parameter that IsNullOrZero does not reject. The
        /// execute side relies on this, because it reads value.Value without checking for null.
        /// </summary>
        private bool CanComparePrices(int? value)
        {
            return !value.IsNullOrZero();
        }

        private void ComparePrices(int? value)
        {
            // Opens its own short-lived container instead of DbContext. The quality read here is
            // therefore not tracked by the context that later saves the BOM, and the container is
            // disposed when the window has been opened.
            using (var container = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // First expects a quality with this id to exist and throws
                // InvalidOperationException when none does. The can-execute check only rules out
                // null and zero.
                Quality quality = container.Qualities.Where(x => x.Id == value.Value).First();
                // A non-estimated quality that is also the current production quality opens the
                // raw material restrictions instead of the price comparison.
                if (quality.Type != QualityType.Estimated && quality.Id == Model.Entity.BomDetail.ProductionQualityId)
                {
                    WindowsManager.OpenWindow(new Child(new BomRawMaterialRestrictions(Model.Entity)), "Qualities.QualitiesEditableList.ComparePrices.Label");
                    return;
                }

                // The list holds just the selected quality, read again with FirstOrDefault,
                // because QualitiesCompareView takes a list of qualities to compare.
                List<Quality> qualitiesCompared = new List<Quality>(1) {
                    container.Qualities.FirstOrDefault(x => x.Id == value.Value)
                };

                // The comparison uses fixed reference values of 1, 1000 and 1000 rather than this
                // BOM's data.
                var childWindow = new Child(new QualitiesCompareView(qualitiesCompared, 1, 1000, 1000))
                {
                    SizeToContent = SizeToContent.Manual
                };


                // Manual sizing is set in the initializer so that these values stick. Each side is
                // 60% of the primary screen's working area, so a 1920 by 1040 working area gives a
                // 1152 by 624 window.
                childWindow.Width = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width * 0.6;
                childWindow.Height = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height * 0.6;

                // Both branches open their window under the same title resource key, so the
                // restrictions view and the comparison view share one caption.
                WindowsManager.OpenWindow(childWindow, "Qualities.QualitiesEditableList.ComparePrices.Label");
            }
        }

        #region Commands
        private DelegateCommand _convertFromEstimateBomCommand;
        public DelegateCommand ConvertFromEstimateBomCommand
        {
            get
            {
                if (_convertFromEstimateBomCommand == null)
                {
                    // ConvertFromEstimateBom is async and returns a Task that this lambda does not
                    // await. Execute therefore returns while the confirmation dialog is still
                    // open, and the conversion runs when the user answers.
                    _convertFromEstimateBomCommand = new DelegateCommand(
                        param =>
                        {
                            ConvertFromEstimateBom();
                        },
                        param =>
                        {
                            return CanConvertFromEstimateBom();
                        });
                }
                return _convertFromEstimateBomCommand;
            }
        }

        private DelegateCommand _importDestinationOrCustomerPalletTypeCommand;
        public DelegateCommand ImportDestinationOrCustomerPalletTypeCommand
        {
            get
            {
                if (_importDestinationOrCustomerPalletTypeCommand == null)
                {
                    // The can-execute delegate opens a database container on every evaluation.
                    // OnValidationTickElapsed raises CanExecuteChanged for this command on each
                    // tick, so the destination and customer are queried again each time.
                    _importDestinationOrCustomerPalletTypeCommand = new DelegateCommand(
                        param =>
                        {
                            ImportDestinationOrCustomerPalletType();
                        },
                        param =>
                        {
                            return CanImportDestinationOrCustomerPalletType();
                        });
                }
                return _importDestinationOrCustomerPalletTypeCommand;
            }
        }

        private DelegateCommand _populatePalletInformationsFromCutterCommmand;
        public DelegateCommand PopulatePalletInformationsFromCutterCommand
        {
            get
            {
                if (_populatePalletInformationsFromCutterCommmand == null)
                {
                    // The parameter is cast directly to BomRoutingModel, so a parameter of any
                    // other non-null type throws InvalidCastException. The can-execute side also
                    // fills _firstCutter, which the execute method then reads.
                    _populatePalletInformationsFromCutterCommmand = new DelegateCommand(
                        param =>
                        {
                            PopulatePalletInformationsFromCutter((BomRoutingModel)param);
                        },
                        param =>
                        {
                            return CanPopulatePalletInformationsFromCutter((BomRoutingModel)param);
                        });
                }
                return _populatePalletInformationsFromCutterCommmand;
            }
        }

        private DelegateCommand _populateObjectInBoxInformationsFromCutterCommmand;
        public DelegateCommand PopulateObjectInBoxInformationsFromCutterCommmand
        {
            get
            {
                if (_populateObjectInBoxInformationsFromCutterCommmand == null)
                {
                    // Uses the same enable check as the pallet cutter command. Executing it copies
                    // bottle and object data from the cached cutter's tool detail into BomDetail
                    // rather than into the routing step.
                    _populateObjectInBoxInformationsFromCutterCommmand = new DelegateCommand(
                        param =>
                        {
                            PopulateObjectInBoxInformationsFromCutter((BomRoutingModel)param);
                        },
                        param =>
                        {
                            return CanPopulateObjectInBoxInformationsFromCutter((BomRoutingModel)param);
                        });
                }
                return _populateObjectInBoxInformationsFromCutterCommmand;
            }
        }
        private DelegateCommand _openBomRecapCommand;
        public DelegateCommand OpenBomRecapCommand
        {
            get
            {
                if (_openBomRecapCommand == null)
                {
                    // Enabled only for a BOM that already has an id, so a BOM that has not been
                    // saved yet cannot open its recap.
                    _openBomRecapCommand = new DelegateCommand(
                        param =>
                        {
                            OpenBomRecap();
                        },
                        param =>
                        {
                            return CanOpenBomRecap();
                        });
                }
                return _openBomRecapCommand;
            }
        }


        private DelegateCommand _calculateFefcoBoxDimensionsCommand;
        public DelegateCommand CalculateFefcoBoxDimensionsCommand
        {
            get
            {
                if (_calculateFefcoBoxDimensionsCommand == null)
                {
                    // The parameter is cast to bool? and becomes shouldCheckRouting. The
                    // can-execute side passes null for the prototype, so a BOM with no production
                    // quality always has this command disabled here.
                    _calculateFefcoBoxDimensionsCommand = new DelegateCommand(
                        param =>
                        {
                            CalculateFefcoBoxDimensions((bool?)param);
                        },
                        param =>
                        {
                            return CanCalculateFefcoBoxDimensions((bool?)param, null);
                        });
                }
                return _calculateFefcoBoxDimensionsCommand;
            }
        }

        private DelegateCommand _calculatePalletDimensionsCommand;
        public DelegateCommand CalculatePalletDimensionsCommand
        {
            get
            {
                if (_calculatePalletDimensionsCommand == null)
                {
                    // Both delegates take no parameter. The can-execute side queries the
                    // volumetric dimensions and rebuilds the missing-dimension tooltip on each
                    // evaluation.
                    _calculatePalletDimensionsCommand = new DelegateCommand(
                        param =>
                        {
                            CalculatePalletDimensions();
                        },
                        param =>
                        {
                            return CanCalculatePalletDimensions();
                        });
                }
                return _calculatePalletDimensionsCommand;
            }
        }


        private DelegateCommand _recalculateConaiWeightCommand;
        public DelegateCommand RecalculateConaiWeightCommand
        {
            get
            {
                if (_recalculateConaiWeightCommand == null)
                {
                    // CanRecalculateConaiWeight always returns true, so this command is always
                    // enabled. Whether the weight changes is decided inside
                    // RecalculateConaiWeight.
                    _recalculateConaiWeightCommand = new DelegateCommand(
                        param =>
                        {
                            RecalculateConaiWeight();
                        },
                        param =>
                        {
                            return CanRecalculateConaiWeight();
                        });
                }
                return _recalculateConaiWeightCommand;
            }
        }


        private DelegateCommand _createOrderCommand;
        public DelegateCommand CreateOrderCommand
        {
            get
            {
                if (_createOrderCommand == null)
                {
                    // "param as BomModel" yields null for a parameter of another type. That model
                    // is passed on to BomModel.CanCreateOrder and BomModel.CreateOrder, while the
                    // IsNew and IsValid checks read this view model's own Model.
                    _createOrderCommand = new DelegateCommand(
                        param =>
                        {
                            CreateOrder(param as BomModel);
                        },
                        param =>
                        {
                            return CanCreateOrder(param as BomModel);
                        });
                }
                return _createOrderCommand;
            }
        }

        private DelegateCommand _openProductCustomerReferencesCommand;
        public DelegateCommand OpenProductCustomerReferencesCommand
        {
            get
            {
                if (_openProductCustomerReferencesCommand == null)
                {
                    // No can-execute delegate is passed, so this view model never disables the
                    // command. The dialog it opens works on the shared DbContext and Model.
                    _openProductCustomerReferencesCommand = new DelegateCommand(
                        param =>
                        {
                            OpenProductCustomerReferences();
                        });
                }
                return _openProductCustomerReferencesCommand;
            }
        }

        private DelegateCommand _importLastDeletedMachinePalletizingDataCommand;
        public DelegateCommand ImportLastDeletedMachinePalletizingDataCommand
        {
            get
            {
                if (_importLastDeletedMachinePalletizingDataCommand == null)
                {
                    // Enabled only while BomComponentsInnerViewModel holds data from a deleted
                    // last machine. The execute lambda discards the Task returned by
                    // ImportLastDeletedMachinePalletizingData.
                    _importLastDeletedMachinePalletizingDataCommand = new DelegateCommand(
                        param =>
                        {
                            ImportLastDeletedMachinePalletizingData();
                        },
                        param =>
                        {
                            return CanImportLastDeletedMachineData();
                        });
                }
                return _importLastDeletedMachinePalletizingDataCommand;
            }
            // The setter replaces the cached command outright; the getter builds a new one only if
            // null is assigned.
            set
            {
                _importLastDeletedMachinePalletizingDataCommand = value;
            }
        }

        private DelegateCommand _openBomDetailBctValuesCommand;
        public DelegateCommand OpenBomDetailBctValuesCommand
        {
            get
            {
                if (_openBomDetailBctValuesCommand == null)
                {
                    // Enabled only when at least one non-deleted BCT calculation parameter exists
                    // in DbContext.
                    _openBomDetailBctValuesCommand = new DelegateCommand(
                        param =>
                        {
                            OpenBomDetailBctValues();
                        },
                        param =>
                        {
                            return CanOpenBomDetailBctValues();
                        });
                }
                return _openBomDetailBctValuesCommand;
            }
        }

        private DelegateCommand _importPrototypePalletizingDataCommand;
        public DelegateCommand ImportPrototypePalletizingDataCommand
        {
            get
            {
                if (_importPrototypePalletizingDataCommand == null)
                {
                    // Enabled only through CanImportPrototypePalletizingData, which requires an
                    // original BOM, a selected last-machine step and a prototype that differs from
                    // it.
                    _importPrototypePalletizingDataCommand = new DelegateCommand(
                        param =>
                        {
                            ImportPrototypePalletizingData();
                        },
                        param =>
                        {
                            return CanImportPrototypePalletizingData();
                        });
                }
                return _importPrototypePalletizingDataCommand;
            }
        }


        #endregion

        private CustomersDynaSearchListViewModel _customersSearchListViewModel;

        /// <summary>
        /// Built on first read with the model's customer id preselected. Its selection handler
        /// drives both the enabled state and the filter of the destination list.
        /// </summary>
        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersDynaSearchListViewModel(Model.CustomerId, Window);
                    // The handler is declared async but awaits nothing, so it runs synchronously
                    // on each selection change. It reads CustomersDestinationsSearchListViewModel,
                    // which may build that list here for the first time.
                    _customersSearchListViewModel.OnSelectedModelChanged = async customerModel =>
                    {
                        // A selected customer enables destinations and limits them to that
                        // customer. Clearing the customer clears the destination.
                        if (customerModel != null)
                        {
                            CustomersDestinationsSearchIsEnabled = true;
                            // Clearing first keeps exactly one customer filter, so switching from
                            // one customer to another replaces the previous condition instead of
                            // adding to it.
                            CustomersDestinationsSearchListViewModel.DefaultWhereExpressions.Clear();
                            CustomersDestinationsSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerId == customerModel.Id);
                        }
                        else
                        {
                            Model.DestinationId = null;
                            CustomersDestinationsSearchIsEnabled = false;
                        }
                    };
                    // Customers cannot be created from this picker. The destination, product
                    // category, product line, supplier, quality and FEFCO pickers are restricted
                    // in the same way.
                    _customersSearchListViewModel.CanAddPermission = false;
                }
                return _customersSearchListViewModel;
            }
            set
            {
                _customersSearchListViewModel = value;
            }
        }

        private CustomersDestinationsDynaSearchListViewModel _customersDestinationsSearchListViewModel;

        public CustomersDestinationsDynaSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel == null)
                {
                    // Reads the stored destination id, defaulting to 0 when the entity or its
                    // detail is missing. The customer-destination search list needs a different
                    // id, which is mapped below.
                    int idToLoad = Model.Entity?.BomDetail?.DestinationId ?? 0;

                    if (!((int?)idToLoad).IsNullOrZero())
                    {
                        // The stored destination id is mapped to its customer-destination row. If
                        // there is no live row, the result is 0, meaning no selection.
                        idToLoad = DbContext.CustomersDestinations.Where(x => x.DestinationId == idToLoad && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                    }

                    // The list is built with the customer-destination row id, not the destination
                    // id, which is why the mapping above runs first. With 0, nothing is
                    // preselected.
                    _customersDestinationsSearchListViewModel = new CustomersDestinationsDynaSearchListViewModel(idToLoad, Window);
                    // The expression reads Model.Entity.CustomerId through a closure rather than
                    // copying the value. The customer handler later clears this condition and adds
                    // one with the selected customer's id.
                    _customersDestinationsSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerId == Model.Entity.CustomerId);
                }

                return _customersDestinationsSearchListViewModel;
            }
            set
            {
                _customersDestinationsSearchListViewModel = value;
            }
        }

        private ProductCategoriesDynaSearchListViewModel _productCategoriesSearchListViewModel;
        public ProductCategoriesDynaSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                if (_productCategoriesSearchListViewModel == null)
                {
                    // Preselects the BOM detail's product category, or 0 when none is set. The
                    // lookup below narrows the list to finished-good categories.
                    _productCategoriesSearchListViewModel = new ProductCategoriesDynaSearchListViewModel(Model.Entity.BomDetail.ProductCategoryId.GetValueOrDefault(), Window);

                    var finishedGood = ProductGroupProductTypes.FinishedGood;
                    // Collects the category ids linked through non-deleted group-category rows to
                    // product groups whose material is a finished good. The list may repeat an id,
                    // which Contains does not mind.
                    List<int> FinishedGoodProductCategoriesIds = DbContext.ProductGroupsProductCategories
                        .Where(x => x.ProductGroup.Material.ProductTypeId == finishedGood && !x.IsDeleted)
                        .Select(x => x.ProductCategoryId)
                        .ToList();

                    // Without any such link no filter is added and every category is offered,
                    // since Contains on an empty list would match nothing.
                    if (FinishedGoodProductCategoriesIds.Any())
                    {
                        _productCategoriesSearchListViewModel.DefaultWhereExpressions.Add(x => FinishedGoodProductCategoriesIds.Contains(x.Id));
                    }

                    _productCategoriesSearchListViewModel.CanAddPermission = false;
                }
                return _productCategoriesSearchListViewModel;
            }
        }

        private ProductLinesDynaSearchListViewModel _productLinesDynaSearchList;
        public ProductLinesDynaSearchListViewModel ProductLinesDynaSearchList
        {
            get
            {
                if (_productLinesDynaSearchList == null)
                {
                    // Preselects the BOM detail's product line, or 0 when none is set. No extra
                    // filter is applied, so every line the search list returns is offered.
                    _productLinesDynaSearchList = new ProductLinesDynaSearchListViewModel(Model.Entity.BomDetail.ProductLineId.GetValueOrDefault(), Window);
                    _productLinesDynaSearchList.CanAddPermission = false;
                }
                return _productLinesDynaSearchList;
            }
        }

        private bool _showAllSuppliers;
        /// <summary>
        /// When true, the purchase supplier list stops restricting itself to suppliers that appear
        /// in quality catalogs.
        /// </summary>
        public bool ShowAllSuppliers
        {
            get
            {
                return _showAllSuppliers;
            }
            set
            {
                _showAllSuppliers = value;
                NotifyPropertyChanged("ShowAllSuppliers");
            }
        }
        private SuppliersDynaSearchListViewModel _purchaseSuppliersSearchListViewModel;
        public SuppliersDynaSearchListViewModel PurchaseSuppliersSearchListViewModel
        {
            get
            {
                if (_purchaseSuppliersSearchListViewModel == null)
                {
                    _purchaseSuppliersSearchListViewModel = new SuppliersDynaSearchListViewModel(Model.PurchaseSupplierId.GetValueOrDefault(), Window);
                    _purchaseSuppliersSearchListViewModel.CanAddPermission = false;

                    // The distinct ids of suppliers named by any non-deleted quality catalog form
                    // the default supplier set. The list is computed once, when this picker is
                    // first built.
                    var qualityCatalogSuppliers = DbContext.QualityCatalogs
                        .Where(x => !x.IsDeleted && x.SupplierId != null)
                        .Select(x => x.SupplierId.Value)
                        .Distinct()
                        .ToList();

                    // If the supplier is not included in the QC is informative, then I must show it on top of other suppliers.
                    if (!Model.PurchaseSupplierId.IsNullOrZero() && !qualityCatalogSuppliers.Contains(Model.PurchaseSupplierId.Value))
                    {
                        // Example: with purchase supplier 12 and catalogs naming only suppliers 5
                        // and 7, ShowAllSuppliers starts true, so supplier 12 is not filtered out
                        // of its own picker.
                        ShowAllSuppliers = true;
                    }

                    // The filter reads ShowAllSuppliers each time the query runs, so toggling it
                    // takes effect without rebuilding the list.
                    _purchaseSuppliersSearchListViewModel.DefaultWhereExpressions.Add(x => ShowAllSuppliers || qualityCatalogSuppliers.Contains(x.Id));
                }
                // ShowAllSuppliers is also a bound property, so the user can widen or narrow the
                // list after it is built.
                return _purchaseSuppliersSearchListViewModel;
            }
            set
            {
                _purchaseSuppliersSearchListViewModel = value;
            }
        }

        private SuppliersDynaSearchListViewModel _purchaseSuppliersSearchListViewModelFinishedGood;
        public SuppliersDynaSearchListViewModel PurchaseSuppliersSearchListViewModelFinishedGood
        {
            get
            {
                if (_purchaseSuppliersSearchListViewModelFinishedGood == null)
                {
                    // Preselects the supplier stored on BomDetail, or 0 when the detail or
                    // supplier is missing. Unlike the purchase supplier list, no catalog filter is
                    // applied.
                    _purchaseSuppliersSearchListViewModelFinishedGood = new SuppliersDynaSearchListViewModel(Model.Entity.BomDetail?.SupplierId ?? 0, Window);
                    _purchaseSuppliersSearchListViewModelFinishedGood.CanAddPermission = false;
                }
                return _purchaseSuppliersSearchListViewModelFinishedGood;
            }
            set
            {
                _purchaseSuppliersSearchListViewModelFinishedGood = value;
            }
        }

        private QualitiesDynaSearchListViewModel _productionQualitiesSearchListViewModel;
        public QualitiesDynaSearchListViewModel ProductionQualitiesSearchListViewModel
        {
            get
            {
                if (_productionQualitiesSearchListViewModel == null)
                {
                    // Preselects the stored production quality and offers only production
                    // qualities that are not of Generic type. The request quality handler later
                    // clears and rebuilds these conditions.
                    _productionQualitiesSearchListViewModel = new QualitiesDynaSearchListViewModel(Model.Entity?.BomDetail?.ProductionQualityId ?? 0, Window);
                    _productionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                    _productionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x=>x.QualityType != (int)QualityType.Generic);

                    _productionQualitiesSearchListViewModel.CanAddPermission = false;
                    // Choosing a production quality rebuilds the request quality filters. A
                    // quality that is not estimated limits them to the same flute and the same
                    // first paper colour. The Generic exclusion is added again because Clear
                    // removes it.
                    _productionQualitiesSearchListViewModel.OnSelectedModelChanged = (QualityDynaSearchItem qualityItem) =>
                    {
                        RequestQualitiesSearchListViewModel.DefaultWhereExpressions.Clear();
                        RequestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.IsRequestedQuality);

                        if (qualityItem != null && qualityItem.QualityType != (int)QualityType.Estimated)
                        {
                            // CompareQualityItem passes the chosen production quality to the
                            // request list. It is set only for non-estimated qualities and cleared
                            // in the other branch.
                            RequestQualitiesSearchListViewModel.CompareQualityItem = qualityItem;

                            RequestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x =>
                            x.FluteId == qualityItem.FluteId
                            );

                            // Example: for a production quality whose outer liner is set, the
                            // request list keeps only qualities with the same outer liner colour.
                            // The order in which layers are checked is set by
                            // _getHasEqualFirstPaperWhereExpression.
                            RequestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(_getHasEqualFirstPaperWhereExpression(qualityItem));

                            // CheckForPrototype adds its prototype filters to both quality lists
                            // again, because the Clear above removed them from the request list.
                            CheckForPrototype();
                        }
                        else
                        {
                            // An estimated quality, or a cleared selection, leaves the request
                            // list filtered only by the request flag, the prototype filters and
                            // the Generic exclusion added below.
                            RequestQualitiesSearchListViewModel.CompareQualityItem = null;
                            CheckForPrototype();
                        }

                        RequestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.QualityType != (int)QualityType.Generic);
                    };
                }
                return _productionQualitiesSearchListViewModel;
            }
            set
            {
                _productionQualitiesSearchListViewModel = value;
                NotifyPropertyChanged(nameof(ProductionQualitiesSearchListViewModel));
            }
        }

        public string ProductionQualityCode
        {
            get
            {
                // Returns an empty string when the model has no production quality. The
                // finished-good branch of the product filter below then compares product codes
                // against an empty string.
                return Model.ProductionQualityAsync?.Code ?? string.Empty;
            }
        }

        private ProductsDynaSearchListViewModel _qualityProductsDynaSearchListViewModel;
        public ProductsDynaSearchListViewModel QualityProductsDynaSearchListViewModel
        {
            get
            {
                if (_qualityProductsDynaSearchListViewModel == null)
                {
                    // Preselects the stored production quality product, or 0 when none is set.
                    _qualityProductsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Model.Entity?.BomDetail?.ProductionQualityProductId ?? 0, Window,true);
                    // Offers folding carton, printed folding carton and processed folding carton
                    // products made with the current production quality, plus finished goods whose
                    // product code equals ProductionQualityCode. Both parts read the model through
                    // closures.
                    _qualityProductsDynaSearchListViewModel.DefaultWhereExpressions.Add(x =>
                        ((
                        x.ProductTypeId == ProductGroupProductTypes.FoldingCarton ||
                        x.ProductTypeId == ProductGroupProductTypes.PrintedFoldingCarton ||
                        x.ProductTypeId == ProductGroupProductTypes.ProcessedFoldingCarton) &&
                        x.QualityId == Model.Entity.BomDetail.ProductionQualityId)
                    || (x.ProductTypeId == ProductGroupProductTypes.FinishedGood &&
                    x.ProductCode == ProductionQualityCode));

                    // Adding is allowed here, but it goes through CustomAddFunction below, which
                    // opens a full BOM add window instead of the list's own form.
                    _qualityProductsDynaSearchListViewModel.CanAddPermission = true;
                    // The custom add opens a new BOM window. The product it created is selected
                    // only if it is a folding carton type.
                    _qualityProductsDynaSearchListViewModel.CustomAddFunction = () =>
                    {
                        // A BomModel over a new empty Bom backs the nested add window. The
                        // callback passed to OpenWindow later reads the product id that the new
                        // BOM was given.
                        using (var bomModel = new BomModel(new Bom()))
                        {
                            WindowsManager.OpenWindow(BomsViewListViewModel.GetAddWindow(null, bomModel),"Boms.BomAdd.Title.Label", () => {
                                if (!((int?)bomModel.Entity.ProductId).IsNullOrZero())
                                {
                                    // The type check runs against the search list's own
                                    // SearchDbContext, so the product is read as this list would
                                    // query it.
                                    if (_qualityProductsDynaSearchListViewModel.SearchDbContext.Set<ProductDynaSearchItem>().Where(x => x.Id == bomModel.Entity.ProductId).Where(
                                        x =>
                                        x.ProductTypeId == ProductGroupProductTypes.FoldingCarton ||
                                        x.ProductTypeId == ProductGroupProductTypes.PrintedFoldingCarton ||
                                        x.ProductTypeId == ProductGroupProductTypes.ProcessedFoldingCarton)
                                    .Any())
                                    {
                                        // Selects the newly created product in this picker. A
                                        // product of any other type is left unselected, because it
                                        // would not pass the list's filter.
                                        _qualityProductsDynaSearchListViewModel.SetSelectedModel(bomModel.Entity.ProductId);
                                    }
                                }
                            }); // new Bom add
                        }
                    };
                }
                return _qualityProductsDynaSearchListViewModel;
            }
            set
            {
                _qualityProductsDynaSearchListViewModel = value;
                NotifyPropertyChanged(nameof(QualityProductsDynaSearchListViewModel));
            }
        }

        private QualitiesDynaSearchListViewModel _requestQualitiesSearchListViewModel;
        public QualitiesDynaSearchListViewModel RequestQualitiesSearchListViewModel
        {
            get
            {
                if (_requestQualitiesSearchListViewModel == null)
                {
                    _requestQualitiesSearchListViewModel = new QualitiesDynaSearchListViewModel(Model.Entity?.BomDetail?.RequestQualityId ?? 0, Window);
                    _requestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.IsRequestedQuality);
                    _requestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.QualityType != (int)QualityType.Generic);
                    // This handler mirrors the production quality handler, with the two lists
                    // swapped.
                    _requestQualitiesSearchListViewModel.OnSelectedModelChanged = (QualityDynaSearchItem qualityItem) =>
                    {
                        // Clearing also removes the Generic exclusion and any prototype filters
                        // from the production list. The last line of this handler and
                        // CheckForPrototype add them back.
                        ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Clear();
                        ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.IsProductionQuality);

                        // An estimated request quality, or a cleared selection, leaves the
                        // production list filtered only by the production flag, the prototype
                        // filters and the Generic exclusion.
                        if (qualityItem != null && qualityItem.QualityType != (int)QualityType.Estimated)
                        {
                            ProductionQualitiesSearchListViewModel.CompareQualityItem = qualityItem;

                            ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x =>
                            x.FluteId == qualityItem.FluteId
                            );

                            ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(_getHasEqualFirstPaperWhereExpression(qualityItem));

                            CheckForPrototype();
                        }
                        else
                        {
                            ProductionQualitiesSearchListViewModel.CompareQualityItem = null;
                            CheckForPrototype();
                        }

                        ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.QualityType != (int)QualityType.Generic);
                    };
                    _requestQualitiesSearchListViewModel.CanAddPermission = false;
                }
                return _requestQualitiesSearchListViewModel;
            }
            set
            {
                _requestQualitiesSearchListViewModel = value;
                NotifyPropertyChanged(nameof(RequestQualitiesSearchListViewModel));
            }
        }

        private BomScoreTypesInnerViewModel _bomScoreTypesInnerViewModel;
        public BomScoreTypesInnerViewModel BomScoreTypesInnerViewModel
        {
            get
            {
                if (_bomScoreTypesInnerViewModel == null)
                {
                    // The score types view model receives GetBomRoutingEditViewModel as a delegate
                    // rather than its result, so it can look up the first "Ondulatore" step
                    // whenever it needs it.
                    _bomScoreTypesInnerViewModel = new BomScoreTypesInnerViewModel(Model, DbContext, GetBomRoutingEditViewModel, Window);
                }
                return _bomScoreTypesInnerViewModel;
            }
            set
            {
                _bomScoreTypesInnerViewModel = value;
                NotifyPropertyChanged(nameof(BomScoreTypesInnerViewModel));
            }
        }

        /// <summary>
        /// Runs against the component list as it is at each call, so adding or removing steps
        /// changes what the score types view model gets.
        /// </summary>
        public BomRoutingEditViewModel GetBomRoutingEditViewModel()
        {
            // Returns the first machine of the "Ondulatore" group, or null when there is none.
            return BomComponentsInnerViewModel.BomComponents.Where(x => x.IsFirstMachine && x.MachineGroupName == "Ondulatore").FirstOrDefault();
        }

        private FefcoBoxesDynaSearchListViewModel _fefcoBoxesSearchListViewModel;
        public FefcoBoxesDynaSearchListViewModel FefcoBoxesSearchListViewModel
        {
            get
            {
                if (_fefcoBoxesSearchListViewModel == null)
                {
                    // Preselects the FEFCO box stored on BomDetail, or 0 when none is set. The
                    // calculation commands read Model.Entity.BomDetail.FefcoBoxId, not this list.
                    _fefcoBoxesSearchListViewModel = new FefcoBoxesDynaSearchListViewModel(Model.Entity.BomDetail.FefcoBoxId.GetValueOrDefault(), Window);
                    _fefcoBoxesSearchListViewModel.CanAddPermission = false;
                }
                return _fefcoBoxesSearchListViewModel;
            }
            set
            {
                _fefcoBoxesSearchListViewModel = value;
            }
        }


        private PalletTypesSearchListViewModel _palletTypesSearchListViewModel;
        public PalletTypesSearchListViewModel PalletTypesSearchListViewModel
        {
            get
            {
                if (_palletTypesSearchListViewModel == null)
                {
                    // Preselects the pallet type of the selected routing step, which by default is
                    // the last step, or 0 when there is none. Only pallet types not flagged
                    // IsFromSupplier are offered.
                    _palletTypesSearchListViewModel = new PalletTypesSearchListViewModel(SelectedBomRoutingEditViewModel?.Model?.Entity?.BomRouting?.PalletTypeId ?? 0, Window);

                    _palletTypesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsFromSupplier);

                    // Unlike the other pickers on this screen, this one has adding enabled.
                    _palletTypesSearchListViewModel.isAddEnabled = true;
                }
                return _palletTypesSearchListViewModel;
            }
            set
            {
                _palletTypesSearchListViewModel = value;
                NotifyPropertyChanged(nameof(PalletTypesSearchListViewModel));
            }
        }

        private CustomersSearchListViewModel _invoiceCustomersSearchList;
        public CustomersSearchListViewModel InvoiceCustomersSearchList
        {
            get
            {
                if (_invoiceCustomersSearchList == null)
                {
                    // Preselects the invoice customer, or 0 when none is set. No filter or add
                    // restriction is applied here.
                    _invoiceCustomersSearchList = new CustomersSearchListViewModel(Model.Entity.InvoiceCustomerId ?? 0, Window);
                }
                return _invoiceCustomersSearchList;
            }
        }

        public bool IsTrayAssembly
        {
            get
            {
                // Passes through the global TrayAssemblyHelper flag. The constructor uses the same
                // flag to set IsToAssembly on new BOMs.
                return TrayAssemblyHelper.IsTrayAssembly;
            }
        }

        private IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> _sheetAvailabilityComboViewModel;
        public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> SheetAvailabilityComboViewModel
        {
            get
            {
                if (_sheetAvailabilityComboViewModel == null)
                {
                    // Built on first read from the combo box named "SheetAvailabilityTypes",
                    // showing each item's Name. SheetAvailabilityComboItems below offers the same
                    // items as a translated dictionary that leaves out NotManaged.
                    _sheetAvailabilityComboViewModel = new ComboBoxItemsListViewModel("SheetAvailabilityTypes", "Name");
                }
                return _sheetAvailabilityComboViewModel;
            }
        }

        private IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> _boxSizePrintingModesComboViewModel;
        public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> BoxSizePrintingModesComboViewModel
        {
            get
            {
                if (_boxSizePrintingModesComboViewModel == null)
                {
                    // Same pattern for the "BoxSizePrintingModes" combo box.
                    // BoxSizePrintingComboItems offers the same items with translated labels.
                    _boxSizePrintingModesComboViewModel = new ComboBoxItemsListViewModel("BoxSizePrintingModes", "Name");
                }
                return _boxSizePrintingModesComboViewModel;
            }
        }

        private Dictionary<int, string> _userComboItems;
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (UserModel userModel = new UserModel())
                    {
                        // Maps each non-deleted user's id to the username, with a null username
                        // shown as an empty string. Role is included in the query. Like every
                        // dictionary below, it is loaded once and kept for the life of the view
                        // model.
                        _userComboItems = userModel.GetEntities(x => !x.isDeleted, new List<string>() { "Role" }).Select(x => new { x.Id, Description = x.Username ?? "" }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _userComboItems;
            }
        }


        private Dictionary<int, string> _wrappingTypesComboItems;
        public Dictionary<int, string> WrappingTypesComboItems
        {
            get
            {
                if (_wrappingTypesComboItems == null)
                {
                    using (var wrappingTypeModel = new WrappingTypeModel())
                    {
                        // Each label joins code and description as "Code - Description". The model
                        // used for the query is disposed as soon as the dictionary is built.
                        _wrappingTypesComboItems = wrappingTypeModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _wrappingTypesComboItems;
            }
        }

        private Dictionary<int, string> _palletizerCodificationsComboItems;
        public Dictionary<int, string> PalletizerCodificationsComboItems
        {
            get
            {
                if (_palletizerCodificationsComboItems == null)
                {
                    // Same "Code - Description" labels as the other lookups. The model is
                    // constructed with a null argument.
                    using (var palletizerCodificationModel = new PalletizerCodificationModel(null))
                    {
                        _palletizerCodificationsComboItems = palletizerCodificationModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _palletizerCodificationsComboItems;
            }
        }

        private Dictionary<int, string> _strappingTypesComboItems;
        public Dictionary<int, string> StrappingTypesComboItems
        {
            get
            {
                if (_strappingTypesComboItems == null)
                {
                    using (var strappingTypeModel = new StrappingTypeModel(null))
                    {
                        // Strapping types use the same label format. The ids are those stored in
                        // the routing steps' StrappingTypeId and in the customer or destination
                        // strapping defaults.
                        _strappingTypesComboItems = strappingTypeModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _strappingTypesComboItems;
            }
        }

        private Dictionary<int, string> _productStatusComboItems;
        public Dictionary<int, string> ProductStatusComboItems
        {
            get
            {
                if (_productStatusComboItems == null)
                {
                    using (var productStatusModel = new ProductStatusModel())
                    {
                        // The Select into an anonymous type followed by ToDictionary gives the
                        // same result as the direct ToDictionary form used for wrapping types. The
                        // remaining lookups up to recycling and CONAI codes repeat this shape for
                        // their own tables.
                        _productStatusComboItems = productStatusModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _productStatusComboItems;
            }
        }

        private Dictionary<int, string> _vatComboItems;
        public Dictionary<int, string> VatComboItems
        {
            get
            {
                if (_vatComboItems == null)
                {
                    using (var vatModel = new VatModel())
                    {
                        _vatComboItems = vatModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _vatComboItems;
            }
        }

        private Dictionary<int, string> _bomStatusComboItems;
        public Dictionary<int, string> BomStatusComboItems
        {
            get
            {
                if (_bomStatusComboItems == null)
                {
                    using (var bomStatusModel = new BomStatusModel())
                    {
                        _bomStatusComboItems = bomStatusModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _bomStatusComboItems;
            }
        }

        private Dictionary<int, string> _businessUnitsComboItems;
        public Dictionary<int, string> BusinessUnitsComboItems
        {
            get
            {
                if (_businessUnitsComboItems == null)
                {
                    using (var businessUnitModel = new BusinessUnitModel())
                    {
                        _businessUnitsComboItems = businessUnitModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _businessUnitsComboItems;
            }
        }
        private Dictionary<int, string> _productLinesComboItems;
        public Dictionary<int, string> ProductLinesComboItems
        {
            get
            {
                if (_productLinesComboItems == null)
                {
                    using (var productLineModel = new ProductLineModel())
                    {
                        _productLinesComboItems = productLineModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _productLinesComboItems;
            }
        }

        private Dictionary<int, string> _certificationComboItems;
        public Dictionary<int, string> CertificationComboItems
        {
            get
            {
                if (_certificationComboItems == null)
                {
                    using (var certificationModel = new CertificationModel())
                    {
                        _certificationComboItems = certificationModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _certificationComboItems;
            }
        }

        private Dictionary<int, string> _declarationsComboItems;
        public Dictionary<int, string> DeclarationsComboItems
        {
            get
            {
                if (_declarationsComboItems == null)
                {
                    using (var declarationModel = new DeclarationModel())
                    {
                        _declarationsComboItems = declarationModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _declarationsComboItems;
            }
        }

        private Dictionary<int, string> _recyclingCodesComboItems;
        public Dictionary<int, string> RecyclingCodesComboItems
        {
            get
            {
                if (_recyclingCodesComboItems == null)
                {
                    using (var recyclingCodeModel = new RecyclingCodeModel())
                    {
                        _recyclingCodesComboItems = recyclingCodeModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _recyclingCodesComboItems;
            }
        }

        private Dictionary<int, string> _conaiCodificationComboItems;
        public Dictionary<int, string> ConaiCodificationComboItems
        {
            get
            {
                if (_conaiCodificationComboItems == null)
                {
                    using (var declarationModel = new ConaiCodificationModel())
                    {
                        _conaiCodificationComboItems = declarationModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _conaiCodificationComboItems;
            }
        }

        private Dictionary<int, string> _sheetAvailabilityComboItems;
        public Dictionary<int, string> SheetAvailabilityComboItems
        {
            get
            {
                if (_sheetAvailabilityComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Items of the SheetAvailabilityTypes combo box except NotManaged,
                        // labelled with their translated resource text. ToList runs the query
                        // first, because the resource lookup cannot be translated into SQL.
                        _sheetAvailabilityComboItems = comboBoxItemModel.GetEntities(
                            x => !x.IsDeleted && x.ComboBox.Description == "SheetAvailabilityTypes" && x.Name != "NotManaged", 
                            new List<string>() { nameof(ComboBoxItem.ComboBox) }
                            ).ToList().Select(x => new { x.Id, Description = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _sheetAvailabilityComboItems;
            }
        }
        private Dictionary<int, string> _boxSizePrintingComboItems;
        public Dictionary<int, string> BoxSizePrintingComboItems
        {
            get
            {
                if (_boxSizePrintingComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Same as the sheet availability dictionary but with no item excluded.
                        // Labels are translated after the query through App.Resources.
                        _boxSizePrintingComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "BoxSizePrintingModes", new List<string>() { nameof(ComboBoxItem.ComboBox) }).ToList().Select(x => new { x.Id, Description = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _boxSizePrintingComboItems;
            }
        }

        private Dictionary<int, string> _finishingComboItems;
        public Dictionary<int, string> FinishingComboItems
        {
            get
            {
                if (_finishingComboItems == null)
                {
                    using (FinishingModel finishingModel = new FinishingModel())
                    {
                        // Finishings use the "Code - Description" label like the other master data
                        // lookups.
                        _finishingComboItems = finishingModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _finishingComboItems;
            }
        }

        private Dictionary<string, string> _standardLabelTypesComboItems;
        public Dictionary<string, string> StandardLabelTypesComboItems
        {
            get
            {
                if (_standardLabelTypesComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Keyed and labelled by Name, so item names must be unique within this
                        // combo box: ToDictionary throws on a duplicate key.
                        _standardLabelTypesComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "StandardLabelTypes").Select(x => new { x.Name, Description = x.Name }).ToDictionary(x => x.Name, x => x.Description);
                    }
                }
                return _standardLabelTypesComboItems;
            }
        }


        private Dictionary<string, string> _customLabelTypesComboItems;
        public Dictionary<string, string> CustomLabelTypesComboItems
        {
            get
            {
                if (_customLabelTypesComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // The same rule applies to custom label types: one entry per distinct
                        // Name, with the name used as both key and label.
                        _customLabelTypesComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "CustomLabelTypes").Select(x => new { x.Name, Description = x.Name }).ToDictionary(x => x.Name, x => x.Description);
                    }
                }
                return _customLabelTypesComboItems;
            }
        }

        private Dictionary<int, string> _objectTypesComboItems;
        public Dictionary<int, string> ObjectTypesComboItems
        {
            get
            {
                if (_objectTypesComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // The values are resource keys themselves, unlike the sheet availability
                        // items, which are translated before they are stored.
                        _objectTypesComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ObjectTypes", new List<string>() { nameof(ComboBoxItem.ComboBox) }).ToList().Select(x => new { x.Id, x.NameResourceKey }).ToDictionary(x => x.Id, x => x.NameResourceKey);
                    }
                }
                return _objectTypesComboItems;
            }
        }

        private Dictionary<int, string> _bottleCapacitiesComboItems;
        public Dictionary<int, string> BottleCapacitiesComboItems
        {
            get
            {
                if (_bottleCapacitiesComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _bottleCapacitiesComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "BottleCapacities", new List<string>() { nameof(ComboBoxItem.ComboBox) }).ToList().Select(x => new { x.Id, x.NameResourceKey }).ToDictionary(x => x.Id, x => x.NameResourceKey);
                    }
                }
                return _bottleCapacitiesComboItems;
            }
        }

        private Dictionary<int, string> _bottlesSchemasComboItems;
        public Dictionary<int, string> BottlesSchemasComboItems
        {
            get
            {
                if (_bottlesSchemasComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _bottlesSchemasComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "BottlesSchemas", new List<string>() { nameof(ComboBoxItem.ComboBox) }).ToList().Select(x => new { x.Id, x.NameResourceKey }).ToDictionary(x => x.Id, x => x.NameResourceKey);
                    }
                }
                return _bottlesSchemasComboItems;
            }
        }



        /// <summary>
        /// ES: Restituisce un bool che determina se la voce di menu delle Ricette deve essere visibile oppure no
        /// </summary>
        public bool ShowBomAlternativeCycles
        {
            get
            {
                // Read from AppSettings on every get rather than cached, so it follows the current
                // setting value.
                return AppSettings.GetValue<bool>("Boms.EnableAlternativeCycles");
            }
        }

        private BomAlternativeCycleInnerEditableListViewModel _bomAlternativeCycleInnerEditableListViewModel;
        public BomAlternativeCycleInnerEditableListViewModel BomAlternativeCycleInnerEditableListViewModel
        {
            get
            {
                if (_bomAlternativeCycleInnerEditableListViewModel == null)
                {
                    // Wraps the entity's alternative cycle collection with the shared DbContext
                    // and Model, so rows added in that list are saved with the BOM.
                    _bomAlternativeCycleInnerEditableListViewModel = new BomAlternativeCycleInnerEditableListViewModel(Model.Entity.BomAlternativeCycles, DbContext, Model);
                }
                return _bomAlternativeCycleInnerEditableListViewModel;
            }
        }

        private ProductDepositAlarmStocksInnerEditableListViewModel _productDepositAlarmStocksInnerEditableListViewModel;
        public ProductDepositAlarmStocksInnerEditableListViewModel ProductDepositAlarmStocksInnerEditableListViewModel
        {
            get
            {
                if (_productDepositAlarmStocksInnerEditableListViewModel == null)
                {
                    // Starts with product group 0. _bomComponentsInnerViewModel_PropertyChanged
                    // replaces it with a list for the last step's output product group whenever
                    // the machine list changes.
                    _productDepositAlarmStocksInnerEditableListViewModel = new ProductDepositAlarmStocksInnerEditableListViewModel(Model.ProductDepositAlarmStocks, DbContext, 0);
                }
                return _productDepositAlarmStocksInnerEditableListViewModel;
            }
            set
            {
                _productDepositAlarmStocksInnerEditableListViewModel = value;
                NotifyPropertyChanged(nameof(ProductDepositAlarmStocksInnerEditableListViewModel));
            }
        }

        public bool IsForcedFirstProduction
        {
            get
            {
                // Reads and writes BomDetail directly, so the value is stored on the entity that
                // will be saved.
                return Model.Entity.BomDetail.IsForcedFirstProduction;
            }
            set
            {
                Model.Entity.BomDetail.IsForcedFirstProduction = value;

                // A forced first production also marks the BOM as a first production. Clearing the
                // flag leaves IsFirstProduction as it is.
                if (Model.Entity.BomDetail.IsForcedFirstProduction == true)
                    Model.Entity.BomDetail.IsFirstProduction = true;

                NotifyPropertyChanged(nameof(IsForcedFirstProduction));
            }
        }

        private BomRoutingEditViewModel _selectedBomRoutingEditViewModel;
        public BomRoutingEditViewModel SelectedBomRoutingEditViewModel
        {
            get
            {
                // When nothing is selected, the last routing step is used by default.
                if (_selectedBomRoutingEditViewModel == null
                    && BomComponentsInnerViewModel.BomComponents.Any())
                    _selectedBomRoutingEditViewModel = BomComponentsInnerViewModel.BomComponents.LastOrDefault();

                // May return null while the component list is empty. Callers such as
                // ImportPrototypePalletizingData and the cutter methods read it, some with null
                // checks and some without.
                return _selectedBomRoutingEditViewModel;
            }
            // Changing the selected step re-selects its pallet type and refreshes the prototype
            // warning and the pallet commands.
            set
            {
                _selectedBomRoutingEditViewModel = value;
                // Moves the pallet picker to the new step's pallet type, or to 0 when the step has
                // none or the selection is cleared.
                PalletTypesSearchListViewModel.SetSelectedModel(_selectedBomRoutingEditViewModel?.Model?.Entity?.BomRouting?.PalletTypeId ?? 0);


                NotifyPropertyChanged(nameof(SelectedBomRoutingEditViewModel));
                NotifyPropertyChanged(nameof(IsLastBomRoutingSelected));

                // The prototype warning and the import command depend on whether the new step is
                // the last machine, so both are refreshed along with the pallet calculation
                // command.
                NotifyPropertyChanged(nameof(HasPrototypePallettization));
                NotifyPropertyChanged(nameof(ShouldShowWarningForPrototypePallettization));
                CalculatePalletDimensionsCommand.RaiseCanExecuteChanged();
                ImportPrototypePalletizingDataCommand.RaiseCanExecuteChanged();

            }
        }

        public void RefreshLastBomRoutingSelected(BomRoutingEditViewModel bomRoutingEditViewModel)
        {
            // This method is handed to BomComponentsInnerViewModel as a callback, so the inner
            // list can change the selected step and trigger the setter's refreshes.
            SelectedBomRoutingEditViewModel = bomRoutingEditViewModel;
        }

        private Prototype _protoType;
        public Prototype Prototype
        {
            get
            {
                if (_protoType == null)
                {
                    // Loaded once and cached. It stays null unless the original BOM is a
                    // prototypal BOM.
                    if (Model.Entity.OriginalBomId.HasValue)
                    {
                        // Di solito l'originale è la ricetta, che punta alla prototipazione
                        int? protoBomId = DbContext.Boms.Where(x => !x.IsDeleted && x.Id == Model.Entity.OriginalBomId && x.Type == BomTypes.PrototypalBom).Select(x => (int?)x.Id).FirstOrDefault();

                        // The query returns null when the original BOM is deleted, missing or not
                        // a prototypal BOM. In that case _protoType stays null and the lookup is
                        // tried again on the next read.
                        if (protoBomId.HasValue)
                        {
                            // Only the first non-deleted prototype of that BOM is used, as in
                            // HasPrototypePallettization.
                            _protoType = DbContext.Prototypes.Where(x => !x.IsDeleted && x.BomId == protoBomId.Value).FirstOrDefault();
                        }
                    }
                }
                return _protoType;
            }
        }
        private bool? _hasPrototypepallettization;
        public bool HasPrototypePallettization
        {
            get
            {
                // Computed once and cached for the life of this view model. It is true when the
                // original BOM is a prototypal BOM whose prototype has at least one palletizing
                // value.
                if (_hasPrototypepallettization == null)
                {
                    // Anche qui, di solito l'originale è la ricetta, che punta alla prototipazione
                    int? protoBomId = DbContext.Boms.Where(x => !x.IsDeleted && x.Id == Model.Entity.OriginalBomId && x.Type == BomTypes.PrototypalBom).Select(x => (int?)x.Id).FirstOrDefault();

                    if (protoBomId.HasValue)
                    {
                        _hasPrototypepallettization = DbContext.Prototypes.Any(x => !x.IsDeleted && x.BomId == protoBomId.Value &&
                        (
                        x.PalletTypeId.HasValue ||
                        x.PalletOverallWidth.HasValue ||
                        x.PalletOverallLength.HasValue ||
                        x.PalletOverallHeight.HasValue ||
                        x.StrappingTypeId.HasValue ||
                        x.WrappingTypeId.HasValue ||
                        x.QuantityPerBundle.HasValue ||
                        x.QuantityPerPallet.HasValue ||
                        x.BundlesPerLayer.HasValue ||
                        x.LayersPerPallet.HasValue ||
                        (x.PalletSchema != "" && x.PalletSchema != null)
                        )
                        );
                    }
                    else
                    {
                        _hasPrototypepallettization = false;
                    }
                }
                // Once computed, the value never changes, even if the original BOM or its
                // prototype changes later in the session.
                return _hasPrototypepallettization.Value;
            }
        }

        /// <summary>
        /// True when the selected step is the last machine and a non-null prototype value differs
        /// from that step. Strapped and wrapped flags are always compared, because they cannot be
        /// null.
        /// </summary>
        public bool ShouldShowWarningForPrototypePallettization
        {
            get
            {
                // Example: a prototype width of 1200 against a step width of 1000 shows the
                // warning, while a null prototype width never triggers it on its own. The pallet
                // schema is ignored when the prototype's schema is empty.
                if (HasPrototypePallettization &&
                    SelectedBomRoutingEditViewModel != null && SelectedBomRoutingEditViewModel.IsLastMachine &&
                    Prototype != null &&
                    (
                    (Prototype.PalletTypeId != SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletTypeId && Prototype.PalletTypeId != null) ||
                    (Prototype.PalletOverallWidth != SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallWidth && Prototype.PalletOverallWidth != null) ||
                    (Prototype.PalletOverallLength != SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallLength && Prototype.PalletOverallLength != null) ||
                    (Prototype.PalletOverallHeight != SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallHeight && Prototype.PalletOverallHeight != null) ||
                    (Prototype.IsPalletStrapped != SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.IsPalletStrapped) ||
                    (Prototype.StrappingTypeId != SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.StrappingTypeId && Prototype.StrappingTypeId != null) ||
                    (Prototype.IsPalletWrapped != SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.IsPalletWrapped) ||
                    (Prototype.WrappingTypeId != SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.WrappingTypeId && Prototype.WrappingTypeId != null) ||
                    (Prototype.QuantityPerBundle != SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.QuantityPerBundle && Prototype.QuantityPerBundle != null) ||
                    (Prototype.QuantityPerPallet != SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.QuantityPerPallet && Prototype.QuantityPerPallet != null) ||
                    (Prototype.BundlesPerLayer != SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.BundlesPerLayer && Prototype.BundlesPerLayer != null) ||
                    (Prototype.LayersPerPallet != SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.LayersPerPallet && Prototype.LayersPerPallet != null) ||
                    (Prototype.PalletSchema != SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletSchema && Prototype.PalletSchema != "" && Prototype.PalletSchema != null)
                    )
                    )
                {
                    return true;
                }
                return false;
            }
        }

        public bool ShouldSwitchWidthLengthKeys
        {
            get
            {
                // Passes through the static setting on BomModel, so all BOM screens share it.
                return BomModel.ShouldSwitchWidthLengthKeys;
            }
        }

        public bool CustomizedShouldSwitchWidthLengthKeys
        {
            get
            {
                // Fixed to false for this screen.
                return false;
            }
        }

        public bool IsBagsFactory
        {
            // Evaluated on each read through InstallationUtils; nothing is cached here.
            get { return Domain.Utilities.InstallationUtils.IsBagsFactory(); }
        }
        #endregion

        /// <summary>
        /// Starts false. The customer picker's handler sets it true when a customer is chosen and
        /// false when the customer is cleared.
        /// </summary>
        private bool _customersDestinationsSearchIsEnabled;

        public bool CustomersDestinationsSearchIsEnabled
        {
            get { return _customersDestinationsSearchIsEnabled; }
            set
            {
                _customersDestinationsSearchIsEnabled = value;
                NotifyPropertyChanged(nameof(CustomersDestinationsSearchIsEnabled));
            }
        }

        private bool _isBomNotesVisible;
        /// <summary>
        /// A plain toggle for the screen; no other member of this class reads it.
        /// </summary>
        public bool IsBomNotesVisible
        {
            get
            {
                return _isBomNotesVisible;
            }
            set
            {
                _isBomNotesVisible = value;
                NotifyPropertyChanged(nameof(IsBomNotesVisible));
            }
        }

        private bool _filterFromPrototype;
        /// <summary>
        /// The prototype quality expressions read this flag when the lists query. While it is
        /// false, their !FilterFromPrototype term makes every quality pass. LinkedPrototype sets it
        /// true the first time a prototype is linked.
        /// </summary>
        public bool FilterFromPrototype
        {
            get
            {
                return _filterFromPrototype;
            }
            set
            {
                _filterFromPrototype = value;
                NotifyPropertyChanged(nameof(FilterFromPrototype));
            }
        }

        private bool _canSeeCalculateFefcoBoxDimensionsButton;
        /// <summary>
        /// Written by CanCalculateFefcoBoxDimensions on most of its paths, so it follows the last
        /// can-execute evaluation. The path that rejects a missing production quality leaves it
        /// unchanged.
        /// </summary>
        public bool CanSeeCalculateFefcoBoxDimensionsButton
        {
            get
            {
                return _canSeeCalculateFefcoBoxDimensionsButton;
            }
            set
            {
                _canSeeCalculateFefcoBoxDimensionsButton = value;
                NotifyPropertyChanged("CanSeeCalculateFefcoBoxDimensionsButton");
            }
        }

        private string _calculateFefcoBoxDimensionsButtonTooltip;
        public string CalculateFefcoBoxDimensionsButtonTooltip
        {
            get
            {
                return _calculateFefcoBoxDimensionsButtonTooltip;
            }
            set
            {
                // The value passed in is ignored; the tooltip always shows the same resource text.
                _calculateFefcoBoxDimensionsButtonTooltip = App.Resources.GetByKey("Entities.BomDetail.Properties.Calculate.Label");
                NotifyPropertyChanged("CalculateFefcoBoxDimensionsButtonTooltip");
            }
        }

        public bool CanShowRibbonsTab
        {
            get
            {
                // Needs a first machine in the "Ondulatore" group, found the same way as in
                // GetBomRoutingEditViewModel, and the CanShowRibbonsTab setting.
                // OnValidationTickElapsed notifies it on each tick.
                return BomComponentsInnerViewModel.BomComponents.Any(x => x.IsFirstMachine && x.MachineGroupName == "Ondulatore")
                    && AppSettings.GetValue<bool>("ManufacturingInformations.CanShowRibbonsTab");
            }
        }

        public int CustomerId
        {
            get
            {
                return Model.CustomerId;
            }
            set
            {
                // Writes through to the model before sending alerts, so GetInheritedNotes sees the
                // new customer.
                Model.CustomerId = value;

                // Changing the customer sends the inherited notes as alerts.
                NotificationAlertManager.SendMany(Model.GetInheritedNotes().Select(x => x.Id).ToList(), Model.EntityName, "Customer", "WindowArea");

                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        public bool IsGeneric
        {
            get
            {
                return Model.IsGeneric;
            }
            set
            {
                Model.IsGeneric = value;
                // The multiple-reference warning is skipped for generic BOMs, so the check is run
                // again whenever this flag changes.
                CheckProductCustomerReferences();
                NotifyPropertyChanged(nameof(IsGeneric));
            }
        }

        /// <summary>
        /// Set to true only by the parameterless constructor, which marks a view model created
        /// without a list or window context.
        /// </summary>
        public bool IsFromCmd { get; set; }

        public bool HasCuttingMaterial
        {
            get
            {
                // True as soon as any routing step reports cutting material. CutterProductId below
                // scans the same list.
                foreach (var bomRoutingComponent in BomComponentsInnerViewModel.BomComponents)
                {
                    if (bomRoutingComponent.HasCuttingMaterial)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public int? CutterProductId
        {
            get
            {
                // Returns the cutter product of the first step with cutting material, or null when
                // there is none. OnValidationTickElapsed turns null into 0 before evaluating field
                // locks.
                if (HasCuttingMaterial)
                {
                    foreach (var bomRoutingComponent in BomComponentsInnerViewModel.BomComponents)
                    {
                        if (bomRoutingComponent.HasCuttingMaterial)
                        {
                            return bomRoutingComponent.CutterProductId;
                        }
                    }
                }
                return null;
            }
        }

        private BomViewModelFieldsManagement _bomViewModelFieldsManagement;
        public BomViewModelFieldsManagement BomViewModelFieldsManagement
        {
            get
            {
                if (_bomViewModelFieldsManagement == null)
                {
                    // Shared with BomComponentsInnerViewModel, which receives this same instance,
                    // so field locks decided here apply inside the routing steps too.
                    _bomViewModelFieldsManagement = new BomViewModelFieldsManagement();
                }
                return _bomViewModelFieldsManagement;
            }
            set
            {
                _bomViewModelFieldsManagement = value;
                NotifyPropertyChanged("BomViewModelFieldsManagement");
            }
        }

        private BomComponentsInnerViewModel _bomComponentsInnerViewModel;
        public BomComponentsInnerViewModel BomComponentsInnerViewModel
        {
            get
            {
                if (_bomComponentsInnerViewModel == null)
                {
                    // Created with the shared DbContext and the fields management object, and
                    // given RefreshLastBomRoutingSelected so the inner list can change the
                    // selected step.
                    _bomComponentsInnerViewModel = new BomComponentsInnerViewModel(Model, null, DbContext, BomViewModelFieldsManagement, RefreshLastBomRoutingSelected);
                    // Subscribing here ties the alarm-stock rebuild to machine list changes. The
                    // subscription lasts until the inner view model is disposed.
                    _bomComponentsInnerViewModel.PropertyChanged += _bomComponentsInnerViewModel_PropertyChanged;
                }
                return _bomComponentsInnerViewModel;
            }
            set
            {
                _bomComponentsInnerViewModel = value;
                NotifyPropertyChanged(nameof(BomComponentsInnerViewModel));
            }
        }

        /// <summary>
        /// A change to the machine list rebuilds the alarm-stock list for the product group of the
        /// new last routing step, so saving uses the current last machine.
        /// </summary>
        private void _bomComponentsInnerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BomComponentsInnerViewModel.MachineList))
            {
                // pallettization is fixed by last machine, so we will recreate the ViewModel for the submission of
                // data related to pallettization to the DB, as the inner view model is only initialized if accessed from User interaction
                var lastBomRouting = Model.LastBomRoutingDynamic;
                if (lastBomRouting != null)
                {
                    // Assigned through the property so that a change notification is raised and
                    // the screen binds the rebuilt list. A null last routing leaves the previous
                    // list in place.
                    ProductDepositAlarmStocksInnerEditableListViewModel = new ProductDepositAlarmStocksInnerEditableListViewModel(Model.ProductDepositAlarmStocks, DbContext, lastBomRouting.ProductGroupIdOut);
                }
            }
        }

        private Prototype _linkedPrototype;
        public Prototype LinkedPrototype
        {
            get
            {
                return _linkedPrototype;
            }
            set
            {
                // Only the first link turns prototype filtering on. Replacing one prototype with
                // another, or setting null, leaves FilterFromPrototype unchanged.
                if (_linkedPrototype == null && value != null)
                {
                    FilterFromPrototype = true;
                }
                _linkedPrototype = value;
                NotifyPropertyChanged(nameof(LinkedPrototype));
            }
        }

        /// <summary>
        /// Set only by the first constructor. _save reads it to decide whether to move the original
        /// BOM to the out-of-production status.
        /// </summary>
        private bool _shouldSetOldBomOutOfProduction;

        #region Constructors

        /// <summary>
        /// CheckForPrototype runs first, before the type and user are set, so that the quality
        /// filters and LinkedPrototype come from the BOM this one was copied from.
        /// </summary>
        public BomAddViewModel(IEditableListViewModel<BomModel, Bom> editableListViewModel, BomModel entityModel, bool shouldSetOldBomOutOfProduction = false) : base(editableListViewModel, entityModel)
        {
            CheckForPrototype();
            // Every BOM added through this constructor starts as a standard BOM owned by the
            // current user, or by user 0 when there is no session.
            Model.Entity.Type = BomTypes.StandardBom;
            Model.Entity.UserId = SessionHandler.CurrentSession?.UserId ?? 0;
            // Tray assembly installations mark each new BOM for assembly.
            if (TrayAssemblyHelper.IsTrayAssembly)
            {
                Model.Entity.IsToAssembly = true;
            }
            if (CustomizedCode.IsIxvilix())
            {
                // For this customization the listed user ids get a fixed business unit by default.
                if (Model.Entity.UserId == 63 || Model.Entity.UserId == 65 || Model.Entity.UserId == 78)
                {
                    Model.Entity.BomDetail.BusinessUnitId = 1;
                }
            }

            // Stored after the defaults are set; it has no effect until _save runs.
            _shouldSetOldBomOutOfProduction = shouldSetOldBomOutOfProduction;
        }

        /// <summary>
        /// Runs only the base constructor. No prototype check, type, user or old-BOM flag is
        /// applied, so those keep their defaults. The parameterless constructor uses this overload.
        /// </summary>
        public BomAddViewModel(BomModel entityModel) : base(entityModel)
        {
        }

        /// <summary>
        /// When copying additional fields from a parent BOM is enabled, the fields of the original
        /// BOM are copied onto this one before the defaults are applied.
        /// </summary>
        public override void InitializeDefaultAdditionalFields()
        {
            // The setting is read on each call. When it is off, or the BOM has no original, only
            // the base defaults apply.
            bool canDuplicateRootBomAdditionalFields = AppSettings.GetValue<bool>("ManufacturingInformations.CanDuplicateFatherBomAdditionalFields");
            if (canDuplicateRootBomAdditionalFields)
            {
                // According to if we're duplicating a bom, we import the additional fields from the duplication
                if (Model.Entity.OriginalBomId.HasValue)
                {
                    using (var container = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Reads the original BOM's non-deleted additional fields whose definition
                        // belongs to this model's table, with the definition loaded eagerly.
                        var additionalFields = container.AdditionalFields.Where(x => x.RecordId == Model.Entity.OriginalBomId && x.AdditionalFieldDefinition.TableId == this.Model.Table.Id && !x.IsDeleted).Include(nameof(AdditionalField.AdditionalFieldDefinition)).ToList();
                        foreach (var additionalField in additionalFields)
                        {
                            var newAdditionalField = new AdditionalField();
                            // RecordId -1 marks the field as not yet bound to a saved record.
                            newAdditionalField.RecordId = -1;
                            // Only the value and the definition are copied; the copy gets its own
                            // record binding once the BOM is saved.
                            newAdditionalField.Value = additionalField.Value;
                            newAdditionalField.AdditionalFieldDefinitionId = additionalField.AdditionalFieldDefinitionId;
                            // The definition is attached from DbContext, not from the short-lived
                            // container, so the copy belongs to the context that saves it.
                            newAdditionalField.AdditionalFieldDefinition = DbContext.AdditionalFieldDefinitions.Find(additionalField.AdditionalFieldDefinitionId);

                            // Each copy is added to the model through DbContext, so it is saved
                            // together with the BOM.
                            Model.AddAdditionalField(DbContext, newAdditionalField);
                        }
                    }
                }
            }
            base.InitializeDefaultAdditionalFields();
        }

        public string PrototypeInfo
        {
            get
            {
                // No prototype linked gives an empty string. Otherwise each read opens a fresh
                // container and rebuilds the text.
                if (LinkedPrototype != null)
                {
                    var stringBuilder = new StringBuilder();

                    using (ErpDatabaseContainer container = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The flute, last inner liner and outer liner are included so their codes
                        // can be read after the query. The lookup is by LinkedPrototype.Id and
                        // excludes deleted prototypes.
                        var PrototypeWithIncludes = container.Prototypes.Include(nameof(Prototype.FluteDefinition)).Include(nameof(Prototype.LastInnerliner)).Include(nameof(Prototype.Outerliner)).FirstOrDefault(x => !x.IsDeleted && x.Id == LinkedPrototype.Id);

                        // Example: a prototype with a flute and an outer liner, but no last inner
                        // liner, yields three lines: flute, outer liner and the waterproof line.
                        if (!PrototypeWithIncludes.FluteDefinitionId.IsNullOrZero())
                        {
                            stringBuilder.AppendLine(App.Resources.GetByKey("Entities.FluteDefinition.Properties.Flute.Label") + ": " + PrototypeWithIncludes.FluteDefinition.Code);
                        }
                        if (!PrototypeWithIncludes.LastInnerlinerId.IsNullOrZero())
                        {
                            stringBuilder.AppendLine(App.Resources.GetByKey("Entities.Prototype.Properties.LastInnerLiner.Label") + ": " + PrototypeWithIncludes.LastInnerliner.Code);
                        }
                        if (!PrototypeWithIncludes.OuterlinerId.IsNullOrZero())
                        {
                            stringBuilder.AppendLine(App.Resources.GetByKey("Entities.Quality.Properties.Outerliner.Label") + ": " + PrototypeWithIncludes.Outerliner.Code);
                        }
                        // Exactly one of the two waterproof lines is always added, so the text is
                        // never empty while a prototype is linked.
                        if (PrototypeWithIncludes.IsWaterproof)
                        {
                            stringBuilder.AppendLine(App.Resources.GetByKey("Entities.Quality.Properties.IsWaterproof.Label") + ": " + App.Resources.GetByKey("Default.Actions.Yes.Button.Text"));
                        }
                        else if(!PrototypeWithIncludes.IsWaterproof)
                        {
                            stringBuilder.AppendLine(App.Resources.GetByKey("Entities.Quality.Properties.IsWaterproof.Label") + ": " + App.Resources.GetByKey("Default.Actions.No.Button.Text"));
                        }
                        return stringBuilder.ToString();
                    }
                }
                else
                {
                    return string.Empty;

                }
            }
        }

        public BomAddViewModel() : this(new BomModel())
        {
            // Chains to the single-model constructor, so no prototype check or default type is
            // applied.
            IsFromCmd = true;
        }

        /// <summary>
        /// Check if the Bom is associated to a Protoype. If so, set the extra informations to display
        /// </summary>
        public void CheckForPrototype()
        {
            if (!Model.Entity.OriginalBomId.IsNullOrZero())
            {
                // Matches the prototype by the original BOM id. The filters below are built only
                // when that prototype exists.
                Prototype prototype = DbContext.Prototypes.FirstOrDefault(x => x.BomId == Model.Entity.OriginalBomId);
                if (prototype != null)
                {
                    // The quality filters are added only when the prototype has no quality of its
                    // own.
                    if (prototype.QualityId.IsNullOrZero())
                    {
                        if (!prototype.FluteDefinitionId.IsNullOrZero())
                        {
                            // Each filter is stored once and switched by the flag when the lists
                            // query. For example, a flute filter for flute 3 matches every quality
                            // while FilterFromPrototype is false and only flute 3 once it is true.
                            Expression<Func<QualityDynaSearchItem, bool>> defaultExpression = x =>
                            !FilterFromPrototype ||
                            x.FluteId == prototype.FluteDefinitionId;

                            // The same expression object is added to both lists, so the request
                            // and production pickers narrow together.
                            RequestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(defaultExpression);
                            ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(defaultExpression);

                            // On the first call, from the constructor, FilterFromPrototype is
                            // still false because LinkedPrototype is assigned only at the end. The
                            // flute fields of the filter panels are therefore set only on later
                            // calls, from the quality handlers.
                            if (FilterFromPrototype)
                            {
                                (RequestQualitiesSearchListViewModel.FilterViewModel as QualitiesDynaSearchFilterViewModel).FluteId = prototype.FluteDefinitionId;
                                (ProductionQualitiesSearchListViewModel.FilterViewModel as QualitiesDynaSearchFilterViewModel).FluteId = prototype.FluteDefinitionId;
                            }
                        }
                        if (!prototype.LastInnerlinerId.IsNullOrZero())
                        {
                            // A quality matches when any inner liner equals the prototype's last
                            // inner liner. A quality with no inner liners matches on its outer
                            // liner instead.
                            Expression<Func<QualityDynaSearchItem, bool>> defaultExpression = x =>
                            !FilterFromPrototype ||
                            x.Innerliner3Id != null && x.Innerliner3Id == prototype.LastInnerlinerId ||
                            x.Innerliner2Id != null && x.Innerliner2Id == prototype.LastInnerlinerId ||
                            x.Innerliner1Id != null && x.Innerliner1Id == prototype.LastInnerlinerId ||
                            (x.Innerliner1Id == null && x.Innerliner2Id == null && x.Innerliner3Id == null && (x.OuterlinerId != null && x.OuterlinerId == prototype.LastInnerlinerId));


                            RequestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(defaultExpression);
                            ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(defaultExpression);
                        }
                        // The outer liner must match exactly, with no fallback to other layers.
                        if (!prototype.OuterlinerId.IsNullOrZero())
                        {
                            Expression<Func<QualityDynaSearchItem, bool>> defaultExpression = x =>
                            !FilterFromPrototype ||
                            x.OuterlinerId == prototype.OuterlinerId;

                            RequestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(defaultExpression);
                            ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(defaultExpression);
                        }
                        // The waterproof filter is added whenever the prototype has no quality,
                        // even when it sets no flute or liner.
                        Expression<Func<QualityDynaSearchItem, bool>> defaultExpression2 = x =>
                        !FilterFromPrototype ||
                        x.IsWaterproof == prototype.IsWaterproof;

                        RequestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(defaultExpression2);
                        ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(defaultExpression2);
                    }
                    // In case it's prototyped, i still want to set the extra information, but won't filter searchs(qualities)
                    LinkedPrototype = prototype;
                    // The LinkedPrototype setter already raises this notification, so the second
                    // one only repeats it.
                    NotifyPropertyChanged(nameof(LinkedPrototype));
                }
            }
        }

        #endregion

        #region Methods


        /// <summary>
        /// Copies pallet type, height, wrapping and strapping to the selected routing step. A
        /// destination, when one is set, takes priority over the customer. A pallet type's maximum
        /// height is overwritten by the destination or customer maximum height when that is
        /// non-zero.
        /// </summary>
        public void ImportDestinationOrCustomerPalletType()
        {
            using (var container = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // A set destination takes the whole branch. The customer's values are read only
                // when no destination is set.
                if (!Model.DestinationId.IsNullOrZero())
                {
                    // Each value below re-queries the destination. A missing or deleted
                    // destination yields null for every value.
                    int? destinationPalletTypeId = container.Destinations.Where(x => !x.IsDeleted && x.Id == Model.DestinationId)?.FirstOrDefault()?.PalletTypeId;

                    if (!destinationPalletTypeId.IsNullOrZero())
                    {
                        // The pallet type is written to the step model and then selected in the
                        // picker, so both show the same type.
                        SelectedBomRoutingEditViewModel.Model.PalletTypeId = destinationPalletTypeId;
                        PalletTypesSearchListViewModel.SetSelectedModel(SelectedBomRoutingEditViewModel?.Model?.PalletTypeId ?? 0);

                        // The height first takes the pallet type's maximum height, which may be
                        // null. The destination's own maximum then overrides it when non-zero, so
                        // a pallet type max of 1800 and a destination max of 1500 end at 1500.
                        var destinationPalletMaxHeight = container.PalletTypes.Where(x => !x.IsDeleted && x.Id == destinationPalletTypeId)?.FirstOrDefault()?.MaxHeight;
                        SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallHeight = destinationPalletMaxHeight;
                    }

                    var destinationPalletMaxHeightForPallet = container.Destinations.Where(x => !x.IsDeleted && x.Id == Model.DestinationId)?.FirstOrDefault()?.PalletMaxHeight;
                    if (!destinationPalletMaxHeightForPallet.IsNullOrZero())
                    {
                        SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallHeight = destinationPalletMaxHeightForPallet;
                    }

                    var destinationIsPalletWrapped = container.Destinations.Where(x => !x.IsDeleted && x.Id == Model.DestinationId)?.FirstOrDefault()?.IsPalletWrapped;
                    var destinationPalletWrpppingTypeId = container.Destinations.Where(x => !x.IsDeleted && x.Id == Model.DestinationId)?.FirstOrDefault()?.WrappingTypeId;
                    // Wrapping and strapping are always overwritten. A source with no value clears
                    // them and sets the flags to false.
                    SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.WrappingTypeId = destinationPalletWrpppingTypeId;
                    // The wrapped flag goes through the step model while the wrapping type is
                    // written to the entity. A missing destination flag becomes false.
                    SelectedBomRoutingEditViewModel.Model.IsPalletWrapped = destinationIsPalletWrapped.HasValue ? destinationIsPalletWrapped.Value : false;

                    var destinationIsPalletStrapped = container.Destinations.Where(x => !x.IsDeleted && x.Id == Model.DestinationId)?.FirstOrDefault()?.IsPalletStrapped;
                    var destinationStrappingTypeId = container.Destinations.Where(x => !x.IsDeleted && x.Id == Model.DestinationId)?.FirstOrDefault()?.StrappingTypeId;
                    SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.StrappingTypeId = destinationStrappingTypeId;
                    SelectedBomRoutingEditViewModel.Model.IsPalletStrapped = destinationIsPalletStrapped.HasValue ? destinationIsPalletStrapped.Value : false;
                }
                else
                {
                    // Without a destination, the customer is read by Model.Entity.CustomerId and
                    // its values are applied in the same order and with the same overrides.
                    int? customerPalletTypeId = container.Customers.Where(x => !x.IsDeleted && x.Id == Model.Entity.CustomerId)?.FirstOrDefault()?.PalletTypeId;

                    if (!customerPalletTypeId.IsNullOrZero())
                    {
                        SelectedBomRoutingEditViewModel.Model.PalletTypeId = customerPalletTypeId;
                        PalletTypesSearchListViewModel.SetSelectedModel(SelectedBomRoutingEditViewModel?.Model?.PalletTypeId ?? 0);
                        var palletMaxHeight = container.PalletTypes.Where(x => !x.IsDeleted && x.Id == customerPalletTypeId)?.FirstOrDefault()?.MaxHeight;
                        SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallHeight = palletMaxHeight;
                    }

                    // Example: a customer with no pallet type but a maximum height of 1600 leaves
                    // the pallet type unchanged and sets the height to 1600.
                    var customerPalletMaxHeight = container.Customers.Where(x => !x.IsDeleted && x.Id == Model.Entity.CustomerId)?.FirstOrDefault()?.PalletMaxHeight;
                    if (!customerPalletMaxHeight.IsNullOrZero())
                    {
                        SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallHeight = customerPalletMaxHeight;
                    }

                    var customerIsPalletWrapped = container.Customers.Where(x => !x.IsDeleted && x.Id == Model.Entity.CustomerId)?.FirstOrDefault()?.IsPalletWrapped;
                    var customerPalletWrpppingTypeId = container.Customers.Where(x => !x.IsDeleted && x.Id == Model.Entity.CustomerId)?.FirstOrDefault()?.WrappingTypeId;
                    SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.WrappingTypeId = customerPalletWrpppingTypeId;
                    SelectedBomRoutingEditViewModel.Model.IsPalletWrapped = customerIsPalletWrapped.HasValue ? customerIsPalletWrapped.Value : false;

                    var customerIsPalletStrapped = container.Customers.Where(x => !x.IsDeleted && x.Id == Model.Entity.CustomerId)?.FirstOrDefault()?.IsPalletStrapped;
                    var customerStrappingTypeId = container.Customers.Where(x => !x.IsDeleted && x.Id == Model.Entity.CustomerId)?.FirstOrDefault()?.StrappingTypeId;
                    SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.StrappingTypeId = customerStrappingTypeId;
                    SelectedBomRoutingEditViewModel.Model.IsPalletStrapped = customerIsPalletStrapped.HasValue ? customerIsPalletStrapped.Value : false;
                }
            }
        }

        /// <summary>
        /// Enabled when the destination, or else the customer, has any palletizing value to import.
        /// Both lookups assume the record exists and is not deleted.
        /// </summary>
        public bool CanImportDestinationOrCustomerPalletType()
        {
            using (var container = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                if (!Model.DestinationId.IsNullOrZero())
                {
                    // FirstOrDefault is followed by direct member reads, so a deleted or missing
                    // destination throws here.
                    var destination = container.Destinations.Where(x => !x.IsDeleted && x.Id == Model.DestinationId.Value).FirstOrDefault();

                    if (!destination.PalletTypeId.IsNullOrZero())
                    {
                        return true;
                    }

                    if (!destination.PalletMaxHeight.IsNullOrZero())
                    {
                        return true;
                    }

                    // Destination flags are plain booleans, while the customer's flags below are
                    // nullable and read with GetValueOrDefault.
                    if (destination.IsPalletWrapped)
                    {
                        return true;
                    }

                    if (!destination.WrappingTypeId.IsNullOrZero())
                    {
                        return true;
                    }

                    if (destination.IsPalletStrapped)
                    {
                        return true;
                    }

                    if (!destination.StrappingTypeId.IsNullOrZero())
                    {
                        return true;
                    }
                }
                // Reached when there is no destination, and also when the destination offers
                // nothing, so the customer's values can still enable the command.
                if (!Model.Entity.CustomerId.IsNullOrZero())
                {
                    var customer = container.Customers.Where(x => !x.IsDeleted && x.Id == Model.Entity.CustomerId).FirstOrDefault();

                    if (!customer.PalletTypeId.IsNullOrZero())
                    {
                        return true;
                    }
                    if (!customer.PalletMaxHeight.IsNullOrZero())
                    {
                        return true;
                    }

                    if (customer.IsPalletWrapped.GetValueOrDefault())
                    {
                        return true;
                    }

                    if (!customer.WrappingTypeId.IsNullOrZero())
                    {
                        return true;
                    }

                    if (customer.IsPalletStrapped.GetValueOrDefault())
                    {
                        return true;
                    }

                    if (!customer.StrappingTypeId.IsNullOrZero())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool CanImportLastDeletedMachineData()
        {
            // Only the presence of deleted-machine data matters; its contents are checked by
            // DeletedMachinePalletDataViewModel.
            if (BomComponentsInnerViewModel.DeletedLastMachineData != null)
            {
                return true;
            }
            return false;
        }

        public async Task ImportLastDeletedMachinePalletizingData()
        {
            using (var viewModel = new DeletedMachinePalletDataViewModel(BomComponentsInnerViewModel.DeletedLastMachineData))
            {
                // PromptImport is awaited inside the using block, so the helper view model is
                // disposed only after the user has answered.
                await viewModel.PromptImport(
                Window,
                SelectedBomRoutingEditViewModel,
                () =>
                {
                    // After an import, the picker follows the step's new pallet type, and the
                    // notification makes bindings reread the selected step.
                    PalletTypesSearchListViewModel.SetSelectedModel(SelectedBomRoutingEditViewModel.Model.PalletTypeId ?? 0);

                    NotifyPropertyChanged(nameof(SelectedBomRoutingEditViewModel));
                });
            }
        }

        /// <summary>
        /// Import is offered only when the last step differs from prototype palletizing data that
        /// exists.
        /// </summary>
        public bool CanImportPrototypePalletizingData()
        {
            // OriginalBomId must be set because ImportPrototypePalletizingData reads its Value.
            return Model.Entity.OriginalBomId.HasValue && SelectedBomRoutingEditViewModel != null && (SelectedBomRoutingEditViewModel.IsLastMachine && HasPrototypePallettization && ShouldShowWarningForPrototypePallettization);
        }

        public async Task ImportPrototypePalletizingData()
        {
            // Queries the non-deleted prototype again rather than using the cached Prototype
            // property. Nothing happens when none is found.
            Prototype prototype = DbContext.Prototypes.FirstOrDefault(x => !x.IsDeleted && x.BomId == Model.Entity.OriginalBomId.Value);
            if (prototype != null)
            {
                // The pallet type is applied through the picker selection, while the other values
                // are written straight onto the selected step's routing entity.
                PalletTypesSearchListViewModel.SetSelectedModel(prototype.PalletTypeId ?? 0);

                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallWidth = prototype.PalletOverallWidth;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallLength = prototype.PalletOverallLength;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallHeight = prototype.PalletOverallHeight;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.BundlesPerLayer = prototype.BundlesPerLayer;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.LayersPerPallet = prototype.LayersPerPallet;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.QuantityPerPallet = prototype.QuantityPerPallet;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.QuantityPerBundle = prototype.QuantityPerBundle;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletSchema = prototype.PalletSchema;

                // Flags and type ids are copied as pairs, so strapping and wrapping follow the
                // prototype completely, including nulls.
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.IsPalletStrapped = prototype.IsPalletStrapped;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.StrappingTypeId = prototype.StrappingTypeId;

                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.IsPalletWrapped = prototype.IsPalletWrapped;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.WrappingTypeId = prototype.WrappingTypeId;
                // The command and warning are re-evaluated now that the step holds the prototype's
                // values.
                ImportPrototypePalletizingDataCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(SelectedBomRoutingEditViewModel));
                NotifyPropertyChanged(nameof(ShouldShowWarningForPrototypePallettization));
            }
        }

        public override async Task CancelAsync()
        {
            // Closes the dialog on the UI thread through the dispatcher. The method has no await
            // and completes synchronously.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                CloseDialog();
            }));
        }

        public override async Task<bool> SaveAsync()
        {
            // _save does not validate. CreateOrder validates before calling this method, and
            // SaveAndNew runs BeforeSave first.
            if (_save())
            {
                // Refilters the list this screen was opened from, so the new BOM shows up there.
                if (SourceEditableListViewModel != null)
                {
                    SourceEditableListViewModel.Filter();
                }
                // Both outcomes report through the window's snackbar queue with a resource text.
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                return true;
            }
            else
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
                return false;
            }
        }

        /// <summary>
        /// Saves the model. When a new version is being created and versioning is on, it also moves
        /// the original BOM to the configured out-of-production status.
        /// </summary>
        private bool _save()
        {
            // A null result from Model.Save counts as failure, and nothing after it runs,
            // including the old-BOM update and the cliché reset.
            if (Model.Save(DbContext) != null)
            {
                if (_shouldSetOldBomOutOfProduction && AppSettings.GetValue<bool>("Boms.CanCreateVersion"))
                {
                    string outOfProductionStatusCode = AppSettings.GetValue(path: "ManufacturingInformations.BomOutOfProductionStatusCode");
                    // If the setting is not provided, skip the old BOM...
                    if (!string.IsNullOrEmpty(outOfProductionStatusCode))
                    {
                        // The status is looked up by code. An unknown code gives id 0, and then
                        // the old BOM is left unchanged.
                        int outOfProductionStatusId = DbContext.BomStatus.Where(x => x.Code == outOfProductionStatusCode).Select(x => x.Id).FirstOrDefault();

                        // Needs OriginalBomId when the flag is set, since Value is read. The Bom
                        // navigation is loaded so IsReadOnly can be set below.
                        BomDetail oldBomDetail = DbContext.BomDetails.Where(x => x.BomId == Model.Entity.OriginalBomId.Value).Include(nameof(BomDetail.Bom)).FirstOrDefault();

                        if (!((int?)outOfProductionStatusId).IsNullOrZero())
                        {
                            // ... or if the "OUT OF PRODUCTION" id is not found
                            oldBomDetail.ChangeStatus(statusId: outOfProductionStatusId, userId: SessionHandler.CurrentSession?.UserId ?? 0);

                            // Read-only marking of the original BOM is a separate setting and
                            // applies only when the status change happens.
                            if (AppSettings.GetValue<bool>("Boms.ShouldSetIsReadOnlyOnFatherBomIfNewVersionIsCreated"))
                            {
                                oldBomDetail.Bom.IsReadOnly = true;
                            }

                            // The status change and the read-only flag are saved in a second
                            // SaveChanges on the same DbContext, after the model's own save.
                            DbContext.SaveChanges();
                        }
                    }
                }


                // After a save the cliché lists of every routing step are reset. Flexographic
                // printing resets the combined colours-and-paints list; other printing modes reset
                // colours and paints separately.
                foreach (var bomRoutingComponent in BomComponentsInnerViewModel.BomComponents)
                {
                    // The printing mode is read per step, so steps with different modes are reset
                    // differently within one save.
                    if (bomRoutingComponent.BomRoutingMaterialsInnerViewModel.MachinePrintingId == (int)MachinePrintingModeTierTypes.Flexo)
                    {
                        bomRoutingComponent.BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsClichesInnerEditableListViewModel.ResetCliches();
                        bomRoutingComponent.BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.ResetColorsAndPaints();
                    }
                    else
                    {
                        bomRoutingComponent.BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsClichesInnerEditableListViewModel.ResetCliches();
                        bomRoutingComponent.BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsInnerEditableListViewModel.ResetColors();
                        bomRoutingComponent.BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsPaintsInnerEditableListViewModel.ResetPaints();
                    }
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Stops before AfterSave if validation in BeforeSave or the save fails.
        /// </summary>
        private void SaveAndNew(object param)
        {
            if (!BeforeSave() || !_save()) return;
            AfterSave();
        }


        /// <summary>
        /// Runs on each validation tick. Command states are refreshed here because their conditions
        /// depend on data that changes without a direct notification.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            // Each command re-runs its can-execute check on these calls. Several of them open
            // database containers, so every tick issues those queries.
            ComparePricesCommand.RaiseCanExecuteChanged();
            ImportLastDeletedMachinePalletizingDataCommand.RaiseCanExecuteChanged();
            ImportPrototypePalletizingDataCommand.RaiseCanExecuteChanged();
            CalculatePalletDimensionsCommand.RaiseCanExecuteChanged();
            CalculateFefcoBoxDimensionsCommand.RaiseCanExecuteChanged();
            ConvertFromEstimateBomCommand.RaiseCanExecuteChanged();
            CreateOrderCommand.RaiseCanExecuteChanged();
            OpenBomRecapCommand.RaiseCanExecuteChanged();
            ImportDestinationOrCustomerPalletTypeCommand.RaiseCanExecuteChanged();
            PopulatePalletInformationsFromCutterCommand.RaiseCanExecuteChanged();
            PopulateObjectInBoxInformationsFromCutterCommmand.RaiseCanExecuteChanged();
            // Evaluates field locks from the current cutter product, or from 0 when there is no
            // cutting material.
            BomViewModelFieldsManagement.EvaluateFieldsFromCutter(CutterProductId.GetValueOrDefault());
            NotifyPropertyChanged(nameof(CanShowRibbonsTab));
            NotifyPropertyChanged(nameof(ShouldShowWarningForPrototypePallettization));

            // The palletization alert is notified on the model itself, since it is a BomModel
            // property.
            Model.NotifyPropertyChanged(nameof(BomModel.ShowLastBomRoutingPalletizationAlert));

            // The returned Task is not awaited. The method body has no await, so it completes
            // before this line returns.
            _checkMissingBctCalcValues();

            return base.OnValidationTickElapsed();
        }

        #endregion

        public override bool CanExport()
        {
            // Export is offered only for a BOM that has been saved and currently validates.
            return !Model.Entity.IsNew && IsValid;
        }

        public override async Task Export()
        {
            // Delegates to BomEditViewModel's static Export with this window, model and DbContext,
            // so export behaves as it does on the edit screen.
            await BomEditViewModel.Export(Window, this.Model, DbContext);
        }

        private bool _isCreateOrderAvailable;
        /// <summary>
        /// Written as a side effect of CanCreateOrder, so bound controls follow each can-execute
        /// evaluation.
        /// </summary>
        public bool IsCreateOrderAvailable
        {
            get { return _isCreateOrderAvailable; }
            set
            {
                _isCreateOrderAvailable = value;
                NotifyPropertyChanged(nameof(IsCreateOrderAvailable));
            }
        }

        private bool? _hasOrderPermission;

        /// <summary>
        /// Order creation needs a saved and valid BOM, and the model must allow it. The menu
        /// permission is read once and cached. A missing order menu item counts as permission
        /// granted.
        /// </summary>
        public bool CanCreateOrder(BomModel bomModel)
        {
            // Example: a saved, valid BOM that BomModel.CanCreateOrder accepts gives true here,
            // and the permission check below can still turn it false.
            IsCreateOrderAvailable = !Model.Entity.IsNew && BomModel.CanCreateOrder(bomModel) && IsValid;

            if (_hasOrderPermission == null)
            {
                using (ErpDatabaseContainer container = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // The menu item is read from a short-lived container. Because the result is
                    // cached, a permission change after the first check is not seen by this view
                    // model.
                    SensibleUserMenuItem orderMenuItem = OrderRowsViews.OrderRowsViewListViewModel.GetSensibleUserMenuItem(container);
                    if (orderMenuItem == null || orderMenuItem.CanAdd)
                    {
                        _hasOrderPermission = true;
                    }
                    else
                    {
                        _hasOrderPermission = false;
                    }
                }
            }

            IsCreateOrderAvailable = IsCreateOrderAvailable && _hasOrderPermission.Value;

            return IsCreateOrderAvailable;
        }

        /// <summary>
        /// Set at the start of CreateOrder and cleared on each exit path that returns normally.
        /// </summary>
        private bool _isCreatingOrder = false;

        /// <summary>
        /// This method saves the Bom and opens the order Add Window
        /// </summary>
        public async void CreateOrder(BomModel bomModel)
        {
            // Guards against a second run while the awaited validation and save are still in
            // progress, since the command handler is async void.
            if (_isCreatingOrder)
            {
                return;
            }
            _isCreatingOrder = true;

            //We save the Bom first
            bool isValid = await Validate();
            // A failed validation clears the guard so the command can be run again.
            if (!isValid)
            {
                _isCreatingOrder = false;
                return;
            }

            // The BOM is saved before the order is built, so the order refers to the stored BOM.
            bool isSaved = await SaveAsync();
            // A failed save has already shown its snackbar message in SaveAsync; only the guard is
            // reset here.
            if (!isSaved)
            {
                _isCreatingOrder = false;
                return;
            }

            using (ErpDatabaseContainer container = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // The order is built from the command's BomModel parameter in a fresh container.
                // The window is opened inside the using block.
                OrderModel orderModel = BomModel.CreateOrder(bomModel, container);
                
                //We open the Case order Add window
                DynaWindow childWindow = new AddWindow(new CasesOrderAdd(null, orderModel), false) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }; 
                // The order window opens maximized with manual sizing.
                WindowsManager.OpenWindow(childWindow, "Orders.OrderAdd.Title.Label");
            }
            _isCreatingOrder = false;
        }

        public void OpenProductCustomerReferences()
        {
            // The bulk-add control works on the shared DbContext and Model, so its changes are
            // saved with the BOM.
            var childWindow = new Child(new ProductCustomerReferencesBulkAdd(DbContext, Model))
            {
                MinHeight = 500,
                MinWidth = 550
            };
            WindowsManager.OpenWindowDialog(
                childWindow,
                Window,
                "Views.MainWindow.Menu.Items.ProductCustomerReferences.Text",
                () =>
                {
                    // After the dialog closes, the reference check runs again and
                    // CustomerReference is notified, so the screen shows the new references.
                    CheckProductCustomerReferences();
                    Model.NotifyPropertyChanged(nameof(BomModel.CustomerReference));
                });
        }

        public void CheckProductCustomerReferences()
        {
            // Warns when a non-generic BOM has more than one active customer reference, or has one
            // for a different customer.
            if (Model.ProductCustomerReferenceComponents.Any() && !Model.Entity.IsGeneric)
            {
                // Example: two active references, or a single active reference for customer 7 on a
                // BOM for customer 4, raise the warning.
                if (Model.ProductCustomerReferenceComponents.Where(x => !x.IsDeleted).ToList().Count() > 1 || Model.ProductCustomerReferenceComponents.Any(x => !x.IsDeleted && x.CustomerId != Model.CustomerId))
                {
                    // Null resource texts fall back to empty strings, so the alert is always sent.
                    NotificationAlertManager.Send(Resources.Views_MainWindow_Menu_Items_ProductCustomerReferences_Text ?? "", Resources.Boms_WarningValidators_MultiProductCustomerReference_Label ?? "", NotificationType.Warning, "");
                }
            }
        }

        private bool _isCalculateFefcoBoxDimensionsTooltipVisible;
        /// <summary>
        /// Set false at the start of each CanCalculatePalletDimensions call, and true only when a
        /// volumetric dimension is missing.
        /// </summary>
        public bool IsCalculateFefcoBoxDimensionsTooltipVisible
        {
            get
            {
                return _isCalculateFefcoBoxDimensionsTooltipVisible;
            }
            set
            {
                _isCalculateFefcoBoxDimensionsTooltipVisible = value;
                NotifyPropertyChanged("IsCalculateFefcoBoxDimensionsTooltipVisible");
            }
        }

        private string _calculateFefcoBoxDimensionsTooltip;
        /// <summary>
        /// Despite its name, this text lists missing volumetric dimensions for the pallet
        /// calculation. It is rebuilt on each can-execute evaluation.
        /// </summary>
        public string CalculateFefcoBoxDimensionsTooltip
        {
            get
            {
                return _calculateFefcoBoxDimensionsTooltip;
            }
            set
            {
                _calculateFefcoBoxDimensionsTooltip = value;
                NotifyPropertyChanged("CalculateFefcoBoxDimensionsTooltip");
            }
        }

        public bool IsLastBomRoutingSelected
        {
            get
            {
                if (SelectedBomRoutingEditViewModel != null)
                {
                    // Compares the machine id of the selected step with the machine id of the last
                    // step, not the step objects themselves.
                    return
                        SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.MachineId == BomComponentsInnerViewModel.BomComponents.LastOrDefault()?.Model?.Entity?.BomRouting?.MachineId;
                }
                return false;
            }
        }

        /// <summary>
        /// Calculation needs the last routing step to be selected and to have a pallet type. Every
        /// call also rebuilds the tooltip that names the volumetric dimensions with no value.
        /// </summary>
        public bool CanCalculatePalletDimensions()
        {
            // The tooltip is reset before the early return, so it stays hidden when the selected
            // step is not the last one or has no pallet type.
            IsCalculateFefcoBoxDimensionsTooltipVisible = false;
            CalculateFefcoBoxDimensionsTooltip = "";

            if (!IsLastBomRoutingSelected || SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletTypeId.IsNullOrZero())
            {
                return false;
            }

            // The container is opened before the model updates, but the updates themselves do not
            // use it.
            using (var container = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // The last routing and request quality are updated before PalletDimensionsSetup,
                // which reads them.
                this.Model.UpdateLastBomRouting();
                this.Model.UpdateRequestQuality();
                BomModel.PalletDimensionsSetup(this.Model, container, out int volumetricDimension1, out int volumetricDimension2, out decimal volumetricDimension3, out int palletCustomerId);
                {
                    // Example: dimensions 400, 0 and 0 build a tooltip with the second and third
                    // messages on separate lines, and the command is disabled.
                    if (volumetricDimension1 == 0)
                    {
                        CalculateFefcoBoxDimensionsTooltip += $"Dimensione volumetrica 1 senza valore.";
                    }
                    if (volumetricDimension2 == 0)
                    {
                        CalculateFefcoBoxDimensionsTooltip += $"{(CalculateFefcoBoxDimensionsTooltip == "" ? "" : "\n\r")}Dimensione volumetrica 2 senza valore.";
                    }
                    if (volumetricDimension3 == decimal.Zero)
                    {
                        CalculateFefcoBoxDimensionsTooltip += $"{(CalculateFefcoBoxDimensionsTooltip == "" ? "" : "\n\r")}Dimensione volumetrica 3 senza valore.";
                    }
                    // Only when all three dimensions are non-zero does the tooltip stay empty and
                    // the command become enabled.
                    if (CalculateFefcoBoxDimensionsTooltip == "")
                    {
                        return true;
                    }
                    else
                    {
                        IsCalculateFefcoBoxDimensionsTooltipVisible = true;
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the pallet schema picker when any schema exists, otherwise the pallet type
        /// calculator. Both open only when the first two volumetric dimensions are non-zero.
        /// </summary>
        public void CalculatePalletDimensions()
        {
            // The model is updated here as well because this method can run without a fresh
            // can-execute evaluation.
            this.Model.UpdateLastBomRouting();
            this.Model.UpdateRequestQuality();
            using (var container = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                BomModel.PalletDimensionsSetup(this.Model, container, out int volumetricDimension1, out int volumetricDimension2, out decimal volumetricDimension3, out int palletCustomerId);

                // Only the first two dimensions are required; a zero third dimension is passed on
                // unchanged.
                if (!((int?)volumetricDimension1).IsNullOrZero() && !((int?)volumetricDimension2).IsNullOrZero())
                {
                    Child childWindow = null;
                    // Any non-deleted schema selects the schema picker; the selected pallet type
                    // is not considered in this choice.
                    if (container.PalletSchemas.Any(x => !x.IsDeleted))
                    {
                        // By default the schema window gets the dimensions in the order
                        // PalletDimensionsSetup returned them.
                        int v1 = volumetricDimension1;
                        int v2 = volumetricDimension2;

                        if (CustomizedCode.IsVellalor())
                        {
                            // For this customization the smaller dimension is passed first.
                            // Otherwise the schema window gets the dimensions in the order they
                            // were computed.
                            v1 = volumetricDimension1 > volumetricDimension2 ? volumetricDimension2 : volumetricDimension1;
                            v2 = volumetricDimension1 > volumetricDimension2 ? volumetricDimension1 : volumetricDimension2;
                        }


                        // The pallet type comes from the last routing step, while results are
                        // written into the selected step's routing. CanCalculatePalletDimensions
                        // enables this only when those steps share the same machine.
                        BomPalletSchemas bomPalletSchemas = new BomPalletSchemas(
                        this.BomComponentsInnerViewModel.BomComponents.LastOrDefault().Model.Entity.BomRouting.PalletTypeId.GetValueOrDefault(),
                        this.Model.CustomerId, v1,
                        v2,
                        volumetricDimension3,
                        palletCustomerId,
                        SelectedBomRoutingEditViewModel.Model.Entity.BomRouting
                        );
                        childWindow = new Child(bomPalletSchemas);
                    }
                    else
                    {
                        // The calculator always gets the smaller dimension first, e.g. 400 and 300
                        // are passed as 300, 400.
                        BomPalletTypeCalculations bomPalletTypeCalc = new BomPalletTypeCalculations(
                        new int?(this.BomComponentsInnerViewModel.BomComponents.LastOrDefault().Model.Entity.BomRouting.PalletTypeId.GetValueOrDefault()),
                        new int?(this.Model.CustomerId),
                        volumetricDimension1 > volumetricDimension2 ? volumetricDimension2 : volumetricDimension1,
                        volumetricDimension1 > volumetricDimension2 ? volumetricDimension1 : volumetricDimension2,
                        volumetricDimension3,
                        SelectedBomRoutingEditViewModel.Model.Entity.BomRouting
                        );
                        // Both branches produce a Child window. Its data context must derive from
                        // BaseViewModel for the Window assignment that follows.
                        childWindow = new Child(bomPalletTypeCalc);
                    }

                    (childWindow.DataContext as Core.ViewModels.Base.BaseViewModel).Window = childWindow;

                    // The callback runs when the dialog returns. It first notifies the three
                    // inputs so their new values are read, then derives the pallet quantity from
                    // them.
                    WindowsManager.OpenWindowDialog(
                        childWindow,
                        Window,
                        "Views.MainWindow.Menu.Items.BomPalletType.Text",
                        () =>
                        {
                            SelectedBomRoutingEditViewModel.NotifyPropertyChanged(nameof(SelectedBomRoutingEditViewModel.QuantityPerBundle));
                            SelectedBomRoutingEditViewModel.NotifyPropertyChanged(nameof(SelectedBomRoutingEditViewModel.BundlesPerLayer));
                            SelectedBomRoutingEditViewModel.NotifyPropertyChanged(nameof(SelectedBomRoutingEditViewModel.LayersPerPallet));
                            // After the dialog closes, quantity per pallet is recomputed as
                            // quantity per bundle times bundles per layer times layers per pallet,
                            // e.g. 10 × 6 × 5 = 300.
                            SelectedBomRoutingEditViewModel.QuantityPerPallet = SelectedBomRoutingEditViewModel.QuantityPerBundle * SelectedBomRoutingEditViewModel.BundlesPerLayer * SelectedBomRoutingEditViewModel.LayersPerPallet;
                        }
                        );
                }
                else
                {
                    // Shown through MainWindow's snackbar rather than this window's queue, with a
                    // fixed Italian text.
                    MainWindow.Snackbar.MessageQueue.Enqueue("Dimensione Volumetrica a 0");
                }
            }
        }

        public bool HasBlockedDimensions
        {
            get
            {
                // Null counts as blocked, because the checks compare with != true. Any block
                // reported by field management also counts.
                return (Model.CanEditPieceDimensions != true || Model.CanEditSheetDimensions != true) || BomViewModelFieldsManagement.HasAnyBlocks;
            }
        }

        /// <summary>
        /// Sets whether the calculate button is visible and builds its tooltip from the box's input
        /// expressions. It returns false when dimensions are blocked or no production quality is
        /// set. A prototype with a flute only lifts the quality check; it does not count as a
        /// production quality.
        /// </summary>
        public bool CanCalculateFefcoBoxDimensions(bool? shouldCheckRouting = true, Prototype prototype = null)
        {
            // Blocked dimensions hide the button and return false before any database query runs.
            if (HasBlockedDimensions)
            {
                CanSeeCalculateFefcoBoxDimensionsButton = false;
                return CanSeeCalculateFefcoBoxDimensionsButton;
            }

            // On this path the button visibility keeps its previous value; only the return value
            // is false.
            if (((int?)Model.Entity.BomDetail.ProductionQualityId).IsNullOrZero())
            {
                if (prototype == null || prototype.FluteDefinitionId.IsNullOrZero())
                {
                    return false;
                }
            }

            // The button needs a selected FEFCO box that has at least one expression defined.
            CanSeeCalculateFefcoBoxDimensionsButton = Model.Entity.BomDetail.FefcoBoxId != null && Model.Entity.BomDetail.FefcoBoxId != 0 && DbContext.FefcoBoxExpressions.Any(x => x.FefcoBoxId == Model.Entity.BomDetail.FefcoBoxId);
            // A non-null, non-zero box id is required, and the box must have at least one
            // expression, deleted or not.
            if (CanSeeCalculateFefcoBoxDimensionsButton)
            {
                using (ErpDatabaseContainer container = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    CalculateFefcoBoxDimensionsButtonTooltip = "";
                    // Lists the expressions that have no formula, meaning the inputs the user must
                    // fill, ordered by Sequence. Each one adds a formatted line through the
                    // tooltip property's setter.
                    IEnumerable<FefcoBoxExpression> fefcoBoxExpressionWithComboBoxItems = container.FefcoBoxExpressions.Include(nameof(FefcoBoxExpression.FieldPathIdComboBoxItem)).Where(x => x.FefcoBoxId == Model.Entity.BomDetail.FefcoBoxId && (x.Expression == null || x.Expression == "")).OrderBy(x => x.Sequence).ToList();
                    foreach (FefcoBoxExpression fefcoBoxExpression in fefcoBoxExpressionWithComboBoxItems)
                    {
                        CalculateFefcoBoxDimensionsButtonTooltip += string.Format(App.Resources.GetByKey("Entities.BomDetail.Properties.Calculate.Label"), App.Resources.GetByKey(fefcoBoxExpression.FieldPathIdComboBoxItem.NameResourceKey)) + "\n";
                    }
                }
            }
            return CanSeeCalculateFefcoBoxDimensionsButton;
        }

        /// <summary>
        /// Runs the FEFCO box formulas. Expressions with no formula are inputs and must all have a
        /// value first. Only then are the formulas applied, in Sequence order, so a later formula
        /// can read a value set by an earlier one.
        /// </summary>
        public void CalculateFefcoBoxDimensions(bool? shouldCheckRouting = true)
        {
            // The wait cursor set here is reset to Arrow at the end of the method.
            Mouse.OverrideCursor = Cursors.Wait;
            // The flute definition used by the expressions is cleared before a new run, so values
            // from an earlier calculation are not reused.
            Model.FefcoExpressionFluteDefinition = null;

            using (ErpDatabaseContainer container = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // The flag stays set while formulas write values into the model. It is cleared
                // below once all expressions have been applied.
                Model.BomDetailModel.IsCalculatingAfterFefcoBox = true;

                // Loads all non-deleted expressions of the box once, with their combo items. The
                // input pass and the formula pass below both filter this list.
                List<FefcoBoxExpression> fefcoBoxExpressionWithComboBoxItems = container.FefcoBoxExpressions.Include(nameof(FefcoBoxExpression.FieldPathIdComboBoxItem)).Where(x => x.FefcoBoxId == Model.Entity.BomDetail.FefcoBoxId && !x.IsDeleted).OrderBy(x => x.Sequence).ToList();

                bool success = true;
                // Once one input check fails, the rest are skipped. Only the first missing input
                // is reported in the snackbar.
                foreach (var fefcoBoxExpression in fefcoBoxExpressionWithComboBoxItems.Where(x => x.Expression == null || x.Expression.Length == 0).OrderBy(x => x.Sequence).ToList())
                {
                    if (success)
                    {
                        // Example: with inputs Length and Width in that order and Length empty,
                        // Length is reported, Width is not checked, and no formula runs.
                        success = FefcoBoxExpressionValueControl(fefcoBoxExpression, container);
                        if (!success)
                        {
                            MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey(fefcoBoxExpression.FieldPathIdComboBoxItem.NameResourceKey));
                        }
                    }
                }

                // The ids of the combo items that mark horizontal and vertical score formulas, and
                // of the two score orientations, come from settings.
                int horizontalScoreId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.FefcoBoxExpressionsProperties:HorizontalBomsScoreType");
                int verticalScoreId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.FefcoBoxExpressionsProperties:VerticalBomsScoreType");
                int horizontalId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ScoreOrientation:Horizontal");
                int verticalId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ScoreOrientation:Vertical");

                if (success)
                {
                    // Existing scores are deleted only if the box defines a score formula. This
                    // way the recalculation replaces the scores instead of adding duplicates.
                    if (fefcoBoxExpressionWithComboBoxItems.Any(x => x.Expression != null && (x.FieldPathId == horizontalScoreId || x.FieldPathId == verticalScoreId)))
                    {
                        foreach (var bomScoreType in BomScoreTypesInnerViewModel.VerticalBomScoreTypesInnerEditableListViewModel.VerticalScores.ToList())
                        {
                            BomScoreTypesInnerViewModel.VerticalBomScoreTypesInnerEditableListViewModel.DeleteLogic(bomScoreType);
                        }
                        foreach (var bomScoreType in BomScoreTypesInnerViewModel.HorizontalBomScoreTypesInnerEditableListViewModel.HorizontalScores.ToList())
                        {
                            BomScoreTypesInnerViewModel.HorizontalBomScoreTypesInnerEditableListViewModel.DeleteLogic(bomScoreType);
                        }
                    }
                    // Formula expressions run in Sequence order. Score formulas add score rows,
                    // and every other formula writes one field.
                    foreach (var fefcoBoxExpression in fefcoBoxExpressionWithComboBoxItems.Where(x => x.Expression != null && x.Expression.Length != 0).OrderBy(x => x.Sequence).ToList())
                    {
                        if (fefcoBoxExpression.FieldPathId != horizontalScoreId && fefcoBoxExpression.FieldPathId != verticalScoreId)
                        {
                            SetFefcoBoxExpressionValue(fefcoBoxExpression, container);
                        }
                        else
                        {
                            SetFefcoBoxScoresExpressionValue(fefcoBoxExpression, horizontalScoreId, horizontalId, verticalId, container);
                        }
                    }
                }

                // The visual score values are recalculated even when an input check failed, so the
                // score lists always show consistent values.
                BomScoreTypesInnerViewModel.HorizontalBomScoreTypesInnerEditableListViewModel.CalculateScoresVisualValue(false);
                BomScoreTypesInnerViewModel.VerticalBomScoreTypesInnerEditableListViewModel.CalculateScoresVisualValue(false);

                // A null argument is treated as true, so the box's routing is added unless false
                // is passed.
                if (shouldCheckRouting ?? true)
                {
                    // The box's routing is passed as 0 when the box has none, and CanAddRouting
                    // decides whether it can be added.
                    if (BomComponentsInnerViewModel.CanAddRouting(Model.FefcoBox.RoutingId.GetValueOrDefault()))
                    {
                        BomComponentsInnerViewModel.AddRouting(Model.FefcoBox.RoutingId.GetValueOrDefault());
                    }
                }

                // Both recalculation flags are cleared only after all values are written, so
                // handlers reacting to those writes still see them set.
                Model.BomDetailModel.IsCalculatingAfterFefcoBox = false;
                Model.IsFefcoBoxForcingRecalc = false;

                // The derived sheet and area values are notified at the end because the formulas
                // may have changed their inputs.
                Model.NotifyPropertyChanged(nameof(Model.M2Unit));
                Model.NotifyPropertyChanged(nameof(Model.SheetLength));
                Model.NotifyPropertyChanged(nameof(Model.SheetWidth));
                Model.NotifyPropertyChanged(nameof(Model.M2Sheet));
                Model.NotifyPropertyChanged(nameof(Model.MaxDimension));
            }
            Mouse.OverrideCursor = Cursors.Arrow;
        }


        /// <summary>
        /// Returns true when the input field named by the expression's combo item currently has a
        /// non-null value on this view model.
        /// </summary>
        public bool FefcoBoxExpressionValueControl(FefcoBoxExpression fefcoBoxExpression, ErpDatabaseContainer dbContext)
        {
            // First throws when no combo item has the expression's FieldPathId. The item's Name is
            // a dotted property path resolved on this view model.
            ComboBoxItem comboBoxItem = dbContext.ComboBoxItems.First(x => x.Id == fefcoBoxExpression.FieldPathId);

            // A missing path and a null value both make the check fail, so a field that cannot be
            // resolved counts as an empty input.
            object value = Domain.Helpers.DependencyObjectHelper.GetDataContextPropertyValueFromPath(this, comboBoxItem.Name);
            return value != null;
        }


        public void SetFefcoBoxExpressionValue(FefcoBoxExpression fefcoBoxExpression, ErpDatabaseContainer dbContext)
        {
            ComboBoxItem comboBoxItem = dbContext.ComboBoxItems.First(x => x.Id == fefcoBoxExpression.FieldPathId);
            // The item model supplies the translated field name used in the warning messages
            // below.
            ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel(comboBoxItem);

            // Null expressions become an empty string, which skips the loop and fails in Compute.
            string expressionCompute = fefcoBoxExpression?.Expression ?? "";
            string pathProperty = comboBoxItem.Name;
            // The split lets the last segment be dropped later to reach the owning object: "A.B.C"
            // gives the owner path "A.B" and the property C.
            string[] propertyNameFromComboBoxItemName = pathProperty.Split('.');

            // Each pass takes the first {name} token, looks it up among the
            // FefcoBoxExpressionsProperties items and replaces every occurrence of that token with
            // the value. A token that cannot be resolved becomes "0", so "{Length}*2+{Width}" with
            // Length 300 and an unknown Width computes as "300*2+0" = 600.
            while (expressionCompute.Contains("{"))
            {
                int start = expressionCompute.IndexOf("{") + "{".Length;
                // The closing brace is searched from the start of the string, not after the
                // opening one. An expression whose first "}" comes before its first "{", or that
                // has no "}", makes Substring fail.
                int end = expressionCompute.IndexOf("}");
                // propertyName is the text between the braces, for example Length for "{Length}".
                string propertyName = expressionCompute.Substring(start, end - start);

                // The lookup uses Contains, so a token that is part of a longer item name can
                // match that item. The first item found is used.
                ComboBoxItem referencedComboBoxItem = (dbContext.ComboBoxItems.FirstOrDefault(x => x.Name.Contains(propertyName) && x.ComboBox.Description == "FefcoBoxExpressionsProperties"));
                string comboBoxItemValue = "0";
                // The warning names the target field, and substitution continues with "0".
                if (referencedComboBoxItem == null)
                {
                    // Warning referenced comboBox item not found
                    string errorString = App.Resources.GetByKey("BomDetails.Tooltip.WrongExpression.Text");
                    Window.Enqueue(string.Format(errorString, comboBoxItemModel.Translated));
                }
                else
                {
                    // Values are formatted with ToString in the current culture, which may use a
                    // comma as decimal separator; the replacement after the loop turns it into a
                    // dot.
                    if (Domain.Helpers.DependencyObjectHelper.TryGetDataContextPropertyValueFromPath(this, referencedComboBoxItem.Name, out dynamic value))
                    {
                        // A null property counts as 0, so a missing input field computes as zero
                        // rather than stopping the calculation.
                        if (value == null)
                        {
                            value = 0;
                        }
                        comboBoxItemValue = value.ToString();
                    }
                }

                // Every occurrence of the same token is replaced in one pass, so a token used
                // twice is resolved once.
                expressionCompute = expressionCompute.Replace("{" + propertyName + "}", comboBoxItemValue);
            }

            // Decimal separator
            expressionCompute = expressionCompute.Replace(',', '.');

            // Example: after substitution, "12,5*2" becomes "12.5*2" and Compute returns 25. Every
            // comma in the text is replaced, including any in the stored formula.
            using (DataTable dataTable = new DataTable())
            {
                try
                {
                    // DataTable.Compute evaluates the expression as a data-column expression. Only
                    // SyntaxErrorException is caught below, so other evaluation errors reach the
                    // caller.
                    var result = dataTable.Compute(expressionCompute, "");

                    // We remove the field name, so we have the path to the object that we're referencing
                    if (propertyNameFromComboBoxItemName.Length > 1)
                    {
                        // A single-segment name keeps pathProperty as the full name, so the owner
                        // is resolved from the property path itself.
                        propertyNameFromComboBoxItemName = propertyNameFromComboBoxItemName.Take(propertyNameFromComboBoxItemName.Length - 1).ToArray();
                        pathProperty = string.Join(".", propertyNameFromComboBoxItemName);
                    }

                    // We obtain the object that we want to set the property to
                    dynamic finalObjectContainer = null;
                    // When the owner path cannot be resolved, finalObjectContainer stays null and
                    // nothing is written.
                    if (Domain.Helpers.DependencyObjectHelper.TryGetDataContextPropertyValueFromPath(this, pathProperty, out dynamic _finalObjectContainer))
                    {
                        finalObjectContainer = _finalObjectContainer;
                    }

                    // If we obtain it, then we set the value
                    if (finalObjectContainer != null)
                    {
                        // The property type is read from BomEditViewModel, not from this class.
                        // The same dotted paths must therefore exist on both view models.
                        PropertyInfo prop = Domain.Helpers.DependencyObjectHelper.GetDataContextPropertyFromPath(typeof(BomEditViewModel), comboBoxItem.Name);
                        // Property types other than int and decimal receive the raw Compute result
                        // unchanged.
                        if (prop.PropertyType == typeof(int) || prop.PropertyType == typeof(int?))
                        {
                            // Integer targets are truncated toward zero through decimal, so a
                            // computed 152.7 is stored as 152.
                            result = Decimal.ToInt32(decimal.Parse(result.ToString()));
                        }
                        else if (prop.PropertyType == typeof(decimal) || prop.PropertyType == typeof(decimal?))
                        {
                            // Example: a result of 152.75 is stored as 152.75 in a decimal
                            // property.
                            result = decimal.Parse(result.ToString());
                        }

                        // The owner object gets the property setter, but change notification is
                        // raised by hand below. A setter that does not notify still updates the
                        // bound screen this way.
                        Domain.Helpers.DependencyObjectHelper.GetDataContextPropertyFromPath(typeof(BomEditViewModel), comboBoxItem.Name).SetValue(finalObjectContainer, result);

                        // We notify the model that we have changed its property, so settings that are dependent on that property will be triggered
                        if (finalObjectContainer is Database.BaseEntity)
                        {
                            (finalObjectContainer as Database.BaseEntity).NotifyPropertyChanged(prop.Name);
                        }
                        // BomModel owners are notified separately because they are not BaseEntity
                        // instances.
                        if (finalObjectContainer is BomModel)
                        {
                            (finalObjectContainer as BomModel).NotifyPropertyChanged(prop.Name);
                        }
                    }
                }
                catch (SyntaxErrorException)
                {
                    // Wrong expression warning
                    string errorString = App.Resources.GetByKey("BomDetails.Tooltip.WrongExpression.Text");
                    // A syntax error stops only this expression; the caller goes on with the next
                    // formula.
                    Window.Enqueue(string.Format(errorString, comboBoxItemModel.Translated));
                    return;
                }
            }
        }

        public void SetFefcoBoxScoresExpressionValue(FefcoBoxExpression fefcoBoxExpression, int horizontalScoreId, int horizontalId, int verticalId, ErpDatabaseContainer dbContext)
        {
            // First throws when the item is missing, as in SetFefcoBoxExpressionValue. The
            // expression is used without a null fallback because the caller passes only
            // expressions with a formula.
            ComboBoxItem comboBoxItem = dbContext.ComboBoxItems.First(x => x.Id == fefcoBoxExpression.FieldPathId);
            ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel(comboBoxItem);

            string expressionCompute = fefcoBoxExpression.Expression;
            string pathProperty = comboBoxItem.Name;
            string[] propertyNameFromComboBoxItemName = pathProperty.Split('.');

            // Scores are resolved the same way as plain fields: each {name} token is replaced by
            // the value of its property, and unknown names become "0".
            while (expressionCompute.Contains("{"))
            {
                int start = expressionCompute.IndexOf("{") + "{".Length;
                int end = expressionCompute.IndexOf("}");
                string propertyName = expressionCompute.Substring(start, end - start);

                ComboBoxItem referencedComboBoxItem = (dbContext.ComboBoxItems.FirstOrDefault(x => x.Name.Contains(propertyName) && x.ComboBox.Description == "FefcoBoxExpressionsProperties"));
                // Tokens are resolved in the same way as for plain fields: a missing combo item
                // becomes "0", and a null value also counts as 0.
                string comboBoxItemValue = "0";
                if (referencedComboBoxItem == null)
                {
                    // Warning referenced comboBox item not found
                    string errorString = App.Resources.GetByKey("BomDetails.Tooltip.WrongScoreExpression.Text");
                    // The index in the warning is the position the new score would take, which is
                    // the current count plus one.
                    Window.Enqueue(string.Format(errorString, comboBoxItemModel.Translated, comboBoxItem.Id == horizontalScoreId ? BomScoreTypesInnerViewModel.HorizontalBomScoreTypesInnerEditableListViewModel.HorizontalScores.Count() + 1 : BomScoreTypesInnerViewModel.VerticalBomScoreTypesInnerEditableListViewModel.VerticalScores.Count() + 1));
                }
                else
                {
                    // A property that resolves to null is substituted as 0, so the score formula
                    // still evaluates.
                    if (Domain.Helpers.DependencyObjectHelper.TryGetDataContextPropertyValueFromPath(this, referencedComboBoxItem.Name, out dynamic value))
                    {
                        if (value == null)
                        {
                            value = 0;
                        }
                        comboBoxItemValue = value.ToString();
                    }
                }

                // Example: "{Width}/2" with Width 305 becomes "305/2", and the score is later
                // stored as "152".
                expressionCompute = expressionCompute.Replace("{" + propertyName + "}", comboBoxItemValue);
            }

            // Decimal separator
            expressionCompute = expressionCompute.Replace(',', '.');

            // Each score expression adds one new score row. Horizontal and vertical are told apart
            // by comparing the item id with horizontalScoreId; any other id counts as vertical.
            BomScoreType tab = new BomScoreType()
            {
                BomId = Model.Entity.Id,
                ScoreTypeId = dbContext.ScoreTypes.Where(x => x.IsDefault && !x.IsDeleted).FirstOrDefault()?.Id,
                OrientationId = comboBoxItem.Id == horizontalScoreId ? horizontalId : verticalId,
            };
            // Only SyntaxErrorException is caught; parse or evaluation errors of other kinds reach
            // the caller.
            try
            {
                // The model is created before evaluation, so a failed Compute adds no row.
                BomScoreTypeModel bomScoreType = new BomScoreTypeModel(tab);

                using (DataTable dataTable = new DataTable())
                {
                    var result = dataTable.Compute(expressionCompute, "");

                    // A score value is stored as a truncated integer string, so 12.9 becomes "12".
                    bomScoreType.StringValue = Decimal.ToInt32(decimal.Parse(result.ToString())).ToString();
                }
                // Each successful score expression appends one row to the list matching its
                // orientation.
                if (comboBoxItem.Id == horizontalScoreId)
                {
                    BomScoreTypesInnerViewModel.HorizontalBomScoreTypesInnerEditableListViewModel.AddLogic(bomScoreType);
                }
                else
                {
                    BomScoreTypesInnerViewModel.VerticalBomScoreTypesInnerEditableListViewModel.AddLogic(bomScoreType);
                }
            }
            catch (SyntaxErrorException)
            {
                // Wrong expression warning
                string errorString = App.Resources.GetByKey("BomDetails.Tooltip.WrongScoreExpression.Text");
                // Reports the position the new score would have taken, using Model's score
                // collections.
                Window.Enqueue(string.Format(errorString, comboBoxItemModel.Translated, comboBoxItem.Id == horizontalScoreId ? Model.HorizontalScores.Count() + 1 : Model.VerticalScores.Count() + 1));
                return;
            }
        }

        /// <summary>
        /// Written on each loop pass of CanPopulatePalletInformationsFromCutter and read by both
        /// populate methods. When there are no candidate materials the loop does not run and the
        /// field keeps its earlier value.
        /// </summary>
        private Product _firstCutter;

        /// <summary>
        /// ES: Un comando si attiva solo se il Tool selezionato e' un cutter
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private bool CanPopulatePalletInformationsFromCutter(BomRoutingModel param)
        {
            // Looks for a processing material of type Other whose product is a cutter, and caches
            // the first one found for the populate commands.
            int cutterProductTypeId = ProductGroupProductTypes.Cutter;
            // The material type and subtype ids come from settings, so matching depends on those
            // configured combo item ids.
            int typeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");
            int materialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Other");

            // Collects the non-deleted processing materials of type Other from every non-deleted
            // routing step that has any non-deleted material.
            List<BomRoutingMaterial> materials = Model.Entity.BomComponents.Where(x => !x.IsDeleted && x.BomRouting != null).Select(x => x.BomRouting).Where(x => x.BomRoutingMaterials.Any(y => !y.IsDeleted)).SelectMany(x => x.BomRoutingMaterials).Where(x => !x.IsDeleted && x.TypeId == typeId && x.MaterialTypeId == materialTypeId).ToList();

            using (ErpDatabaseContainer container = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                foreach (BomRoutingMaterial bomRoutingMaterial in materials)
                {
                    // Tools, tool details and the product group's material are loaded eagerly,
                    // because the populate methods read them after this container is disposed.
                    _firstCutter = container.Products.Include(nameof(Product.Tools)).Include($"{nameof(Product.Tools)}.{nameof(Tool.ToolDetail)}").Include(nameof(Product.ProductGroup)).Include($"{nameof(Product.ProductGroup)}.{nameof(ProductGroup.Material)}").Where(x => x.Id == bomRoutingMaterial.ProductId && x.ProductGroup.Material.ProductTypeId == cutterProductTypeId).FirstOrDefault();
                    // The loop stops at the first material whose product is a cutter, so the
                    // earliest matching material wins.
                    if (_firstCutter != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void PopulatePalletInformationsFromCutter(BomRoutingModel param)
        {
            // Each nested check guards one level of the selected step, so the method does nothing
            // unless a routing exists.
            if (SelectedBomRoutingEditViewModel != null)
            {
                if (SelectedBomRoutingEditViewModel.Model != null)
                {
                    if (SelectedBomRoutingEditViewModel.Model.Entity != null)
                    {
                        if (SelectedBomRoutingEditViewModel.Model.Entity.BomRouting != null)
                        {
                            if (_firstCutter != null)
                            {
                                // Uses the cutter's first non-deleted tool. Missing quantities
                                // become 0 through GetValueOrDefault, while the overall dimensions
                                // are copied with their nulls.
                                Tool tool = _firstCutter.Tools.Where(x => !x.IsDeleted).FirstOrDefault();
                                if (tool != null)
                                {
                                    // The pallet type goes through the picker; a tool without a
                                    // pallet type selects 0.
                                    PalletTypesSearchListViewModel.SetSelectedModel(tool.PalletTypeId.GetValueOrDefault());
                                    SelectedBomRoutingEditViewModel.QuantityPerPallet = tool.QuantityPerPallet.GetValueOrDefault();
                                    SelectedBomRoutingEditViewModel.LayersPerPallet = tool.LayersPerPallet.GetValueOrDefault();
                                    SelectedBomRoutingEditViewModel.BundlesPerLayer = tool.BundlesPerLayer.GetValueOrDefault();
                                    SelectedBomRoutingEditViewModel.QuantityPerBundle = tool.QuantityPerBundle.GetValueOrDefault();

                                    // Width, length and height are written straight to the entity,
                                    // bypassing the step view model's properties used for the
                                    // quantities above.
                                    SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallWidth = tool.PalletOverallWidth;
                                    SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallLength = tool.PalletOverallLength;
                                    SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallHeight = tool.PalletOverallHeight;
                                }

                            }
                        }
                    }
                }
            }
        }

        private bool CanPopulateObjectInBoxInformationsFromCutter(BomRoutingModel param)
        {
            // Delegates to the pallet check, which also refreshes _firstCutter used by
            // PopulateObjectInBoxInformationsFromCutter.
            return CanPopulatePalletInformationsFromCutter(param);
        }

        private void PopulateObjectInBoxInformationsFromCutter(BomRoutingModel param)
        {
            if (SelectedBomRoutingEditViewModel != null)
            {
                if (SelectedBomRoutingEditViewModel.Model != null)
                {
                    if (SelectedBomRoutingEditViewModel.Model.Entity != null)
                    {
                        if (SelectedBomRoutingEditViewModel.Model.Entity.BomRouting != null)
                        {
                            if (_firstCutter != null)
                            {
                                // Takes the same first non-deleted tool and reads its ToolDetail,
                                // which was loaded with the cutter.
                                Tool tool = _firstCutter.Tools.Where(x => !x.IsDeleted).FirstOrDefault();
                                if (tool != null)
                                {
                                    // Missing tool detail values are written as 0, not left
                                    // unchanged.
                                    Model.Entity.BomDetail.BottleHeight = tool.ToolDetail.BottleHeight.GetValueOrDefault();
                                    Model.Entity.BomDetail.ObjectTypeId = tool.ToolDetail.ObjectTypeId.GetValueOrDefault();
                                    Model.Entity.BomDetail.BottleNeckDiameter = tool.ToolDetail.BottleNeckDiameter.GetValueOrDefault();
                                    Model.Entity.BomDetail.BottleBottomDiameter = tool.ToolDetail.BottleBottomDiameter.GetValueOrDefault();
                                    Model.Entity.BomDetail.BottleQuantityId = tool.ToolDetail.BottleQuantityId.GetValueOrDefault();
                                    Model.Entity.BomDetail.BottlesPerBox = tool.ToolDetail.BottlesPerBox.GetValueOrDefault();
                                    Model.Entity.BomDetail.BottlesSchemaId = tool.ToolDetail.BottlesSchemaId.GetValueOrDefault();
                                }

                            }
                        }
                    }
                }
            }
        }

        public bool CanRecalculateConaiWeight()
        {
            return true;
        }

        public async Task RecalculateConaiWeight()
        {
            // The weight is rounded to the configured number of decimals. It is replaced only
            // after the user confirms.
            decimal newConaiWeight = Math.Round(Model.GetConaiWeight(), AppSettings.GetValue<int>("ManufacturingInformations.ConaiWeightDecimalsNumber"));
            // Example: with 3 decimals a computed 0.12345 becomes 0.123; if the stored weight is
            // already 0.123, no dialog appears.
            if (Model.ConaiWeight != newConaiWeight)
            {
                MetroDialogSettings settings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = Resources.Default_Actions_Yes_Button_Text,
                    NegativeButtonText = Resources.Default_Actions_No_Button_Text
                };
                // The message shows the current weight and the new one, the new one formatted with
                // up to four decimals.
                var result = await DialogManager.ShowMessageAsync(Window, string.Format(ERP.Core.Properties.Resources.BomDetails_RecalculateConaiWeight_ConfirmDialog_Text, Model.ConaiWeight, newConaiWeight.ToString("####.0000")), string.Empty, MessageDialogStyle.AffirmativeAndNegative, settings);
                if (result == MessageDialogResult.Affirmative)
                {
                    Model.ConaiWeight = newConaiWeight;
                    // HighLightInfoWeight is notified because it depends on the weight that was
                    // just replaced.
                    Model.NotifyPropertyChanged(nameof(BomModel.HighLightInfoWeight));
                }
            }
        }

        private async Task ConvertFromEstimateBom()
        {
            MetroDialogSettings settings = new MetroDialogSettings()
            {
                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
            };
            // Any answer other than Affirmative, including closing the dialog, leaves the BOM
            // unchanged.
            var result = await DialogManager.ShowMessageAsync(Window, Resources.Dialogs_AreYouSure_Message_Text, string.Empty, MessageDialogStyle.AffirmativeAndNegative, settings);
            if (result != MessageDialogResult.Affirmative)
            {
                return;
            }

            // Conversion moves the BOM to the first production status, then clears the code and
            // generates a new one before saving.
            Model.BomStatusId = BomStatusModel.GetFirstProductionOrderStatusId();
            Model.Entity.Code = string.Empty;
            // The new code is generated against DbContext, the same context that saves the BOM on
            // the next line.
            Model.SetNewCode(DbContext);
            // Saves directly, bypassing _save, so the old-BOM update and cliché resets do not run,
            // and the save result is not checked.
            Model.Save(DbContext);
        }

        private bool CanConvertFromEstimateBom()
        {
            // Only a saved BOM in the estimate status that passes Model.Validate can be converted;
            // the check is re-run on each validation tick.
            return (!Model.Entity.IsNew) && Model.BomStatusId == BomStatusModel.GetEstimateStatusId() && Model.Validate();
        }

        private bool CanOpenBomRecap()
        {
            // Sales agents may open the recap, as may any user who is not a guest; in both cases
            // the BOM must already have an id.
            return (SessionHandler.IsUserSalesAgent || !SessionHandler.IsUserGuest) && !((int?)Model.Entity.Id).IsNullOrZero();
        }

        /// <summary>
        /// Apre la finestra di BomRecap a schermo intero
        /// </summary>
        public void OpenBomRecap()
        {
            var childWindow = new Child(new UserControls.BomRecap.BomRecap(Model.Entity.Id));
            // The recap opens maximized and centred with manual sizing.
            childWindow.WindowState = System.Windows.WindowState.Maximized;
            childWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            childWindow.SizeToContent = SizeToContent.Manual;
            WindowsManager.OpenWindow(childWindow, "Default.Actions.BomRecap.Button.Text");
        }

        /// <summary>
        /// Written by _checkMissingBctCalcValues on each validation tick; being an auto-property,
        /// it is notified by hand there.
        /// </summary>
        public string BctParamWarningString { get; set; }
        private async Task _checkMissingBctCalcValues()
        {
            // Checks the content weight, the stacks per pallet (0 when unset) and whether any
            // non-deleted BCT value exists.
            BctParamWarningString = BomDetailBctValueModel.CheckMissingBctCalcValues(Model.Entity.BomDetail.ContentWeightKg, Model.Entity.BomDetail.BctStacksPerPallet ?? 0, Model.Entity.BomDetailBctValues.Any(x => !x.IsDeleted));
            NotifyPropertyChanged(nameof(BctParamWarningString));
        }

        public bool CanOpenBomDetailBctValues()
        {
            // Any non-deleted BCT calculation parameter is enough to enable the BCT values window.
            if (!DbContext.BctCalculationParams.Any(x => !x.IsDeleted))
            {
                return false;
            }
            return true;
        }

        public async Task OpenBomDetailBctValues()
        {
            // The BCT values control shares Model and DbContext, so its edits are saved with the
            // BOM.
            DynaWindow window = new Child(new BomDetailBctValues(Model, true, null, DbContext));
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ((Child)window).SetStaticDimensions(650, 500);
            // SetStaticDimensions is called with 650 and 500 before the window opens.
            WindowsManager.OpenWindow(window, "Views.MainWindow.Menu.Items.BctCalculationParams.Text");
        }

        #region Helpers

        /// <summary>
        /// Builds a filter on the colour of the first layer present in the quality. It checks in
        /// order: outer liner, flute 1, inner liner 1, and so on. If no layer is set, it matches
        /// everything.
        /// </summary>
        private Expression<Func<QualityDynaSearchItem, bool>> _getHasEqualFirstPaperWhereExpression(QualityDynaSearchItem quality)
        {
            // Example: a quality with no outer liner but Flute1 set compares Flute1ColorId; one
            // with no layer set at all gives the match-all expression.
            if (!quality.OuterlinerId.IsNullOrZero())
            {
                return x => x.OuterlinerColorId == quality.OuterlinerColorId;
            }
            else if (!quality.Flute1Id.IsNullOrZero())
            {
                return x => x.Flute1ColorId == quality.Flute1ColorId;
            }
            else if (!quality.Innerliner1Id.IsNullOrZero())
            {
                return x => x.Innerliner1ColorId == quality.Innerliner1ColorId;
            }
            else if (!quality.Flute2Id.IsNullOrZero())
            {
                return x => x.Flute2ColorId == quality.Flute2ColorId;
            }
            else if (!quality.Innerliner2Id.IsNullOrZero())
            {
                return x => x.Innerliner2ColorId == quality.Innerliner2ColorId;
            }
            else if (!quality.Flute3Id.IsNullOrZero())
            {
                return x => x.Flute3ColorId == quality.Flute3ColorId;
            }
            else if (!quality.Innerliner3Id.IsNullOrZero())
            {
                return x => x.Innerliner3ColorId == quality.Innerliner3ColorId;
            }

            // Returning a match-all expression lets callers add the result unconditionally.
            return x => true;
        }

        #endregion

        #region IDisposable
        private bool _disposed;
        /// <summary>
        /// Disposes the child view models that were created, and drops the cached lists and
        /// prototypes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Guarded by _disposed, so repeated calls do nothing, and base.Dispose runs once after
            // the fields are released.
            if (!_disposed)
            {
                if (disposing)
                {
                    // The null-conditional calls skip child view models that were never built
                    // because their properties were never read.
                    _customersSearchListViewModel?.Dispose(); _customersSearchListViewModel = null;
                    _customersDestinationsSearchListViewModel?.Dispose(); _customersDestinationsSearchListViewModel = null;
                    _productCategoriesSearchListViewModel?.Dispose(); _productCategoriesSearchListViewModel = null;
                    _productLinesDynaSearchList?.Dispose(); _productLinesDynaSearchList = null;
                    _purchaseSuppliersSearchListViewModel?.Dispose(); _purchaseSuppliersSearchListViewModel = null;
                    _purchaseSuppliersSearchListViewModelFinishedGood?.Dispose(); _purchaseSuppliersSearchListViewModelFinishedGood = null;
                    _productionQualitiesSearchListViewModel?.Dispose(); _productionQualitiesSearchListViewModel = null;
                    _requestQualitiesSearchListViewModel?.Dispose(); _requestQualitiesSearchListViewModel = null;
                    _bomScoreTypesInnerViewModel?.Dispose(); _bomScoreTypesInnerViewModel = null;
                    _fefcoBoxesSearchListViewModel?.Dispose(); _fefcoBoxesSearchListViewModel = null;
                    _palletTypesSearchListViewModel?.Dispose(); _palletTypesSearchListViewModel = null;
                    _bomViewModelFieldsManagement?.Dispose(); _bomViewModelFieldsManagement = null;
                    _bomComponentsInnerViewModel?.Dispose(); _bomComponentsInnerViewModel = null;
                    // Only these three combo dictionaries are cleared here; the other cached
                    // dictionaries keep their references.
                    _objectTypesComboItems?.Clear(); _objectTypesComboItems = null;
                    _bottleCapacitiesComboItems?.Clear(); _bottleCapacitiesComboItems = null;
                    _bottlesSchemasComboItems?.Clear(); _bottlesSchemasComboItems = null;
                    // The cached prototypes are dropped, but the cached HasPrototypePallettization
                    // result is kept.
                    _linkedPrototype = null;
                    _protoType = null;
                    _bomAlternativeCycleInnerEditableListViewModel?.Dispose(); _bomAlternativeCycleInnerEditableListViewModel = null;
                    
                }
                _disposed = true;
                // The base dispose runs last, after every child that may use the shared DbContext
                // has been disposed.
                base.Dispose(disposing);
            }
        }
        #endregion
    }
}
