/*
 * Drives the edit screen for one prototype and the bill of materials it points to, loading both
 * through the shared DbContext and exposing them to bindings with lookup dictionaries, search
 * lists and commands. Initialize does the loading, decides whether the prototype may still be
 * edited, picks the bag or box layout and builds the child view models. The quality, flute and
 * liner setters keep the two ways of choosing board exclusive, and several setters feed
 * CalculateBCT through the shared _thickness field. Save validates, copies the bom and its
 * routings into the prototype model, saves, then runs the onSave callback.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Boms;
using ERP.Core.UserControls.DynaEstimates;
using ERP.Core.UserControls.Estimates;
using ERP.Core.UserControls.Prototypes;
using ERP.Core.UserControls.Prototypes.BomTypes;
using ERP.Core.UserControls.Quotes;
using ERP.Core.ViewModels.AdditionalFields;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.BomScoreTypes;
using ERP.Core.ViewModels.PalletTypes;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using FluentValidation.Results;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ERP.Core.ViewModels.Prototypes
{
    /// <summary>
    /// State is filled in stages: the constructor starts Initialize without waiting, so
    /// PrototypeModel and BomModel stay null until the load finishes. Members that read through
    /// them, such as the width, length, ECT and BCT-input properties, expect both to be set before
    /// they are used.
    /// </summary>
    public class PrototypeEditViewModel : BaseViewModel
    {
        #region Variables

        /// <summary>
        /// Set once per Initialize from the prototype row. Its setter raises the notifications that
        /// the pass-through properties depend on. Dispose disposes it.
        /// </summary>
        private PrototypeModel _prototypeModel;
        /// <summary>
        /// Wraps the bom that the prototype points to. It carries the prototype type and the
        /// request and production quality ids that the setters below mirror into it.
        /// </summary>
        private BomModel _bomModel;

        /// <summary>
        /// Holds the prototype's additional fields. When bom-level definitions exist, Initialize
        /// appends the bom's fields to this same list, so _validate covers both.
        /// </summary>
        private AdditionalFieldsViewModel<Prototype, PrototypeModel> _additionalFieldsViewModel;
        private BomScoreTypesInnerViewModel _bomScoreTypesInnerViewModel;

        private CustomersSearchListViewModel _customersSearchListViewModel;
        /// <summary>
        /// This list is created on first read by its getter and is not filtered by customer. The
        /// list below is the one restricted to the prototype's customer.
        /// </summary>
        private CustomersDestinationsSearchListViewModel _prototypeDestinationsSearchListViewModel;
        private CustomersDestinationsSearchListViewModel _customerDestinationsSearchListViewModel;
        private ProductCategoriesSearchListViewModel _productCategoriesSearchListViewModel;
        private FefcoBoxesSearchListViewModel _fefcoBoxesSearchListViewModel;
        private QualitiesSearchListViewModel _requestQualitiesSearchListViewModel;
        private QualitiesSearchListViewModel _productionQualitiesSearchListViewModel;
        private PalletTypesDynaSearchListViewModel _palletTypesSolmelioSearchListViewModel;

        /// <summary>
        /// Each combo dictionary is filled on the first read of its property and is kept for the
        /// life of the view model. Later changes in the database are not picked up.
        /// </summary>
        private Dictionary<int, string> _speedMeasureUnitsComboItems;
        private Dictionary<int, string> _businessUnitsComboItems;
        private Dictionary<int, string> _certificationComboItems;
        private Dictionary<int, string> _prototypeTypeComboItems;
        private Dictionary<int, string> _declarationsComboItems;
        private Dictionary<int, string> _fluteDefinitionsComboItems;
        private Dictionary<int, string> _paperTypesComboItems;
        private Dictionary<int, string> _printModesComboItems;
        private Dictionary<int, string> _machinesComboItems;
        private Dictionary<int, string> _finishingComboItems;
        private Dictionary<int, string> _boxSizePrintingComboItems;
        private Dictionary<int, string> _prototypeSampleStatusComboItems;
        private Dictionary<int, string> _wrappingTypesComboItems;
        private Dictionary<int, string> _strappingTypesComboItems;
        private Dictionary<int, string> _conaiCodificationComboItems;

        #region Commands

        private DelegateCommand _openActivitiesCommand;
        private DelegateCommand _manageProductCommand;
        private DelegateCommand _openScoresCommand;
        private DelegateCommand _manageBomComponentCommand;
        private DelegateCommand _saveCommand;
        private DelegateCommand _cancelCommand;
        private DelegateCommand _deleteCommand;
        private DelegateCommand _openNotesCommand;
        private DelegateCommand _openAttachmentsCommand;
        private DelegateCommand _exportCommand;
        public DelegateCommand _calculateFefcoExpressionsCommand;
        private DelegateCommand _openEstimatesBuilderCommand;
        private DelegateCommand _printBomCommand;
        private DelegateCommand _createQuoteCommand;
        private DelegateCommand _openBomDetailBctValuesCommand;

        #endregion Commands

        /// <summary>
        /// Set at the start of Initialize. It is cleared when the load completes with a main window
        /// present, or when _initializeAndReport catches an error.
        /// </summary>
        private bool _isLoading;
        /// <summary>
        /// False when the prototype is concluded or has any non-deleted validation log. Initialize
        /// sets it, and OpenBomDetailBctValues passes it to its window.
        /// </summary>
        private bool _prototypeCanBeModified;
        private UserControl _bomTypeContent;
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// The caller's callback. It runs after a successful save, on cancel, after a delete and
        /// when the quote window is closed. It may be null, and most callers check for that.
        /// </summary>
        private Func<Task> _onSave;

        #region Validators
        /// <summary>
        /// Each validator is created on first use inside _validate and then reused for later saves.
        /// </summary>
        public PrototypePrototypeValidator PrototypePrototypeValidator;
        public BomValidator PrototypeBomValidator;
        public PrototypeBomWarningValidator PrototypeBomWarningValidator;
        public AdditionalFieldModel.AdditionalFieldValidator AdditionalFieldValidator;
        #endregion Validators

        /// <summary>
        /// Null means the count has not been read yet. The getters fill these on first access once
        /// PrototypeModel exists, and the child windows push new counts back through the setters.
        /// </summary>
        private int? _notesCount;
        private int? _attachmentsCount;
        /// <summary>
        /// Makes Dispose do its work only once, even when it is called again.
        /// </summary>
        private bool disposedValue;

        #endregion Variables

        #region Properties
        public PrototypeModel PrototypeModel
        {
            get
            {
                return this._prototypeModel;
            }
            // Besides its own change, the setter raises the names of the properties that read
            // through Entity. Bindings on QualityId, FluteDefinitionId and the others then re-read
            // their values from the new model.
            set
            {
                this._prototypeModel = value;
                this.NotifyPropertyChanged("PrototypeModel");

                this.PrototypeModel.NotifyPropertyChanged("IsConcluded");
                this.NotifyPropertyChanged("QualityId");
                this.NotifyPropertyChanged("ProductionQualityId");
                this.NotifyPropertyChanged("FluteDefinitionId");
                this.NotifyPropertyChanged("OuterlinerId");
                this.NotifyPropertyChanged("LastInnerlinerId");
                this.NotifyPropertyChanged("PrototypeTypeId");
                this.NotifyPropertyChanged("FefcoBoxId");
                this.NotifyPropertyChanged("NotesCount");
            }
        }
        public BomModel BomModel
        {
            get
            {
                return this._bomModel;
            }
            set
            {
                this._bomModel = value;
                this.NotifyPropertyChanged("BomModel");
            }
        }

        public AdditionalFieldsViewModel<Prototype, PrototypeModel> AdditionalFieldsViewModel
        {
            get
            {
                return this._additionalFieldsViewModel;
            }
            set
            {
                this._additionalFieldsViewModel = value;
                this.NotifyPropertyChanged("AdditionalFieldsViewModel");
            }
        }

        public BomScoreTypesInnerViewModel BomScoreTypesInnerViewModel
        {
            get
            {
                return this._bomScoreTypesInnerViewModel;
            }
            set
            {
                this._bomScoreTypesInnerViewModel = value;
                this.NotifyPropertyChanged("BomScoreTypesInnerViewModel");
            }
        }

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                return this._customersSearchListViewModel;
            }
            // Initialize assigns this from a thread-pool task, so the assignment, the Window
            // hand-off and the notification are marshalled onto the application dispatcher.
            set
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    this._customersSearchListViewModel = value;

                    this._customersSearchListViewModel.Window = Window;

                    this.NotifyPropertyChanged("CustomersSearchListViewModel");
                });
            }
        }
        public CustomersDestinationsSearchListViewModel PrototypeDestinationsSearchListViewModel
        {
            // Created on first read with the current Window, and not filtered by customer.
            get
            {
                if (this._prototypeDestinationsSearchListViewModel == null)
                {
                    this._prototypeDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(this.Window);
                }

                return this._prototypeDestinationsSearchListViewModel;
            }
            set
            {
                this._prototypeDestinationsSearchListViewModel = value;
                this.NotifyPropertyChanged("PrototypeDestinationsSearchListViewModel");
            }
        }
        public CustomersDestinationsSearchListViewModel CustomerDestinationsSearchListViewModel
        {
            get
            {
                return this._customerDestinationsSearchListViewModel;
            }
            // The default filter limits destinations to the prototype's customer. The lambda
            // captures this view model rather than a copied id, and it must be added before the
            // list first queries.
            set
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    this._customerDestinationsSearchListViewModel = value;

                    this._customerDestinationsSearchListViewModel.Window = Window;

                    this._customerDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CustomerId == this.PrototypeModel.Entity.CustomerId);

                    this.NotifyPropertyChanged("CustomerDestinationsSearchListViewModel");
                });
            }
        }
        public ProductCategoriesSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                return this._productCategoriesSearchListViewModel;
            }
            // Runs on the dispatcher. Before the list is shown, it restricts categories to those
            // linked to non-deleted product groups whose material type is the finished-good type.
            // If no such link exists, no filter is added and every category is offered.
            set
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    this._productCategoriesSearchListViewModel = value;

                    this._productCategoriesSearchListViewModel.Window = Window;

                    int finishedGoodTypeId = Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood;
                    // This query runs synchronously inside the dispatcher call, so it holds up the
                    // UI thread for its duration.
                    var FinishedGoodProductCategoriesIds = DbContext.ProductGroupsProductCategories.Where(x => x.ProductGroup.Material.ProductTypeId == finishedGoodTypeId && !x.IsDeleted).Select(x => x.ProductCategoryId).ToList();

                    if (FinishedGoodProductCategoriesIds.Any())
                    {
                        this._productCategoriesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => FinishedGoodProductCategoriesIds.Contains(x.Id));
                    }

                    this.NotifyPropertyChanged("ProductCategoriesSearchListViewModel");
                });
            }
        }
        public FefcoBoxesSearchListViewModel FefcoBoxesSearchListViewModel
        {
            get
            {
                return this._fefcoBoxesSearchListViewModel;
            }
            set
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    this._fefcoBoxesSearchListViewModel = value;

                    this._fefcoBoxesSearchListViewModel.Window = Window;

                    this.NotifyPropertyChanged("FefcoBoxesSearchListViewModel");
                });
            }
        }
        public QualitiesSearchListViewModel RequestQualitiesSearchListViewModel
        {
            get
            {
                return this._requestQualitiesSearchListViewModel;
            }
            set
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    this._requestQualitiesSearchListViewModel = value;

                    this._requestQualitiesSearchListViewModel.Window = Window;

                    // Two filters apply together: the quality must be marked as requestable, and
                    // its Type must be among the QualityTypes of the bom's prototype type.
                    // BomModel.PrototypeType is set before Initialize builds this list, and it
                    // falls back to an empty PrototypeType when the type is missing.
                    this._requestQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsRequestedQuality);
                    this._requestQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => this.BomModel.PrototypeType.QualityTypes.Contains(x.Type));

                    this.NotifyPropertyChanged("RequestQualitiesSearchListViewModel");
                });
            }
        }
        public QualitiesSearchListViewModel ProductionQualitiesSearchListViewModel
        {
            get
            {
                return this._productionQualitiesSearchListViewModel;
            }
            set
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    this._productionQualitiesSearchListViewModel = value;

                    this._productionQualitiesSearchListViewModel.Window = Window;

                    // This is the same pattern as the request list, but it keeps only qualities
                    // marked as production qualities.
                    this._productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                    this._productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => this.BomModel.PrototypeType.QualityTypes.Contains(x.Type));

                    this.NotifyPropertyChanged("ProductionQualitiesSearchListViewModel");
                });
            }
        }
        public PalletTypesDynaSearchListViewModel PalletTypesSolmelioSearchListViewModel
        {
            get
            {
                return this._palletTypesSolmelioSearchListViewModel;
            }
            set
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    this._palletTypesSolmelioSearchListViewModel = value;

                    this._palletTypesSolmelioSearchListViewModel.Window = Window;

                    this.NotifyPropertyChanged("PalletTypesSolmelioSearchListViewModel");
                });
            }
        }

        public Dictionary<int, string> SpeedMeasureUnitsComboItems
        {
            // Loads the non-deleted combo box items of the "MachinesSpeedMeasureUnits" combo box.
            // The ComboBox navigation is included, and each label is resolved through
            // App.Resources from the item's resource key.
            get
            {
                if (this._speedMeasureUnitsComboItems == null)
                {
                    using (var machineSpeedMeasureUnitModel = new ComboBoxItemModel())
                    {
                        this._speedMeasureUnitsComboItems = machineSpeedMeasureUnitModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "MachinesSpeedMeasureUnits", new List<string>() { "ComboBox" })
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = App.Resources.GetByKey(x.NameResourceKey),
                            })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return this._speedMeasureUnitsComboItems;
            }
        }
        public Dictionary<int, string> BusinessUnitsComboItems
        {
            get
            {
                if (this._businessUnitsComboItems == null)
                {
                    using (var businessUnitModel = new BusinessUnitModel())
                    {
                        // Labels join code and description. For example, code "A1" with
                        // description "Main" is shown as "A1 - Main". The same format is used by
                        // the certification, declaration, finishing, wrapping, strapping and
                        // codification lists.
                        this._businessUnitsComboItems = businessUnitModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = $"{x.Code} - {x.Description}",
                            })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return this._businessUnitsComboItems;
            }
        }
        public Dictionary<int, string> CertificationComboItems
        {
            get
            {
                if (this._certificationComboItems == null)
                {
                    using (var certificationModel = new CertificationModel())
                    {
                        this._certificationComboItems = certificationModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = $"{x.Code} - {x.Description}",
                            })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return this._certificationComboItems;
            }
        }
        public Dictionary<int, string> PrototypeTypeComboItems
        {
            get
            {
                if (this._prototypeTypeComboItems == null)
                {
                    using (var prototypeTypeModel = new PrototypeTypeModel())
                    {
                        this._prototypeTypeComboItems = prototypeTypeModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = x.Description
                            })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return this._prototypeTypeComboItems;
            }
        }
        public Dictionary<int, string> DeclarationsComboItems
        {
            get
            {
                if (this._declarationsComboItems == null)
                {
                    using (var declarationModel = new DeclarationModel())
                    {
                        this._declarationsComboItems = declarationModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = $"{x.Code} - {x.Description}",
                            })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return this._declarationsComboItems;
            }
        }
        public Dictionary<int, string> FluteDefinitionsComboItems
        {
            get
            {
                if (this._fluteDefinitionsComboItems == null)
                {
                    using (var fluteDefinitionModel = new FluteDefinitionModel())
                    {
                        // A null code becomes an empty string, so the combo shows a blank entry
                        // rather than failing. Paper types and machines do the same.
                        this._fluteDefinitionsComboItems = fluteDefinitionModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = x.Code ?? "",
                            })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return this._fluteDefinitionsComboItems;
            }
        }
        public Dictionary<int, string> PaperTypesComboItems
        {
            get
            {
                if (this._paperTypesComboItems == null)
                {
                    using (var paperTypeModel = new PaperTypeModel())
                    {
                        this._paperTypesComboItems = paperTypeModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = x.Code ?? "",
                            })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return this._paperTypesComboItems;
            }
        }
        public Dictionary<int, string> PrintModesComboItems
        {
            get
            {
                // Unlike the other lists, this one is a fixed set of four modes with hard-coded
                // keys, and its labels come from the project resources.
                if (this._printModesComboItems == null)
                {
                    this._printModesComboItems = new Dictionary<int, string>();

                    this._printModesComboItems.Add(2, Properties.Resources.ComboBoxes_MachinePrintingModes_Items_Flexo);
                    this._printModesComboItems.Add(1, Properties.Resources.ComboBoxes_MachinePrintingModes_Items_Offset);
                    this._printModesComboItems.Add(4, Properties.Resources.ComboBoxes_MachinePrintingModes_Items_Digital);
                    this._printModesComboItems.Add(5, Properties.Resources.ComboBoxes_MachinePrintingModes_Items_Serigrafica);
                }

                return this._printModesComboItems;
            }
        }
        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (this._machinesComboItems == null)
                {
                    using (var machineModel = new MachineModel())
                    {
                        this._machinesComboItems = machineModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = x.Code ?? "",
                            })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return this._machinesComboItems;
            }
        }
        public Dictionary<int, string> FinishingComboItems
        {
            get
            {
                if (this._finishingComboItems == null)
                {
                    using (var finishingModel = new FinishingModel())
                    {
                        this._finishingComboItems = finishingModel.GetEntities(x => !x.IsDeleted)
                        .Select(x => new
                        {
                            Key = x.Id,
                            Value = $"{x.Code} - {x.Description}",
                        })
                        .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return this._finishingComboItems;
            }
        }
        public Dictionary<int, string> BoxSizePrintingComboItems
        {
            get
            {
                if (this._boxSizePrintingComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        this._boxSizePrintingComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "BoxSizePrintingModes", new List<string>() { "ComboBox" })
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = App.Resources.GetByKey(x.NameResourceKey),
                            })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return this._boxSizePrintingComboItems;
            }
        }
        public Dictionary<int, string> PrototypeSampleStatusComboItems
        {
            get
            {
                if (this._prototypeSampleStatusComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // This filters on the item's ComboBox description without an explicit
                        // include. The navigation is only used inside the query, and labels come
                        // from App.Resources.
                        this._prototypeSampleStatusComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "PrototypeSampleStatus")
                            .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                    }
                }

                return this._prototypeSampleStatusComboItems;
            }
        }
        public Dictionary<int, string> WrappingTypesComboItems
        {
            get
            {
                if (this._wrappingTypesComboItems == null)
                {
                    using (var wrappingTypeModel = new WrappingTypeModel())
                    {
                        this._wrappingTypesComboItems = wrappingTypeModel.GetEntities(x => !x.IsDeleted)
                            .ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");
                    }
                }

                return this._wrappingTypesComboItems;
            }
        }
        public Dictionary<int, string> StrappingTypesComboItems
        {
            get
            {
                if (this._strappingTypesComboItems == null)
                {
                    using (var strappingTypeModel = new StrappingTypeModel())
                    {
                        this._strappingTypesComboItems = strappingTypeModel.GetEntities(x => !x.IsDeleted)
                            .ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");
                    }
                }

                return this._strappingTypesComboItems;
            }
        }
        public Dictionary<int, string> ConaiCodificationComboItems
        {
            get
            {
                if (this._conaiCodificationComboItems == null)
                {
                    using (var conaiCodificationModel = new ConaiCodificationModel())
                    {
                        this._conaiCodificationComboItems = conaiCodificationModel.GetEntities(x => !x.IsDeleted)
                            .ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");
                    }
                }

                return this._conaiCodificationComboItems;
            }
        }
        public int PrototypeTypeId
        {
            get
            {
                // Returns -1 while no prototype or entity is loaded.
                return this.PrototypeModel?.Entity?.PrototypeTypeId ?? -1;
            }
            set
            {
                // A type change reloads the PrototypeType from a short-lived context and stores it
                // on the bom, which changes what the quality search lists accept. A BomType of 2
                // selects the BagBomPrototype layout. Any other value, or a missing type, selects
                // BoxBomPrototype. ProductionQualityId is then re-announced.
                this.PrototypeModel.Entity.PrototypeTypeId = value;

                using (var _DbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var prototypeType = _DbContext.PrototypeTypes.Where(x => x.Id == this.PrototypeModel.Entity.PrototypeTypeId).FirstOrDefault();
                    this.BomModel.PrototypeType = prototypeType ?? new PrototypeType();

                    if (prototypeType?.BomType == 2)
                        this.BomTypeContent = new BagBomPrototype();
                    else
                        this.BomTypeContent = new BoxBomPrototype();
                }

                this.NotifyPropertyChanged("ProductionQualityId");
            }
        }
        public int? QualityId
        {
            get
            {
                return this.PrototypeModel?.Entity.QualityId;
            }
            set
            {
                // The request quality is mirrored into BomModel.RequestQualityId, with null stored
                // as 0. Choosing a real quality clears the flute and both liners. Setting
                // FluteDefinitionId to null also clears _thickness and recalculates BCT. Setting
                // the liners to null triggers no further clearing, so the chain does not loop back
                // here.
                this.PrototypeModel.Entity.QualityId = value;
                this.BomModel.RequestQualityId = value.GetValueOrDefault();

                if (!value.IsNullOrZero())
                {
                    this.FluteDefinitionId = null;
                    this.OuterlinerId = null;
                    this.LastInnerlinerId = null;
                }

                this.NotifyPropertyChanged("QualityId");
            }
        }
        public int? ProductionQualityId
        {
            get
            {
                return this.PrototypeModel?.Entity.ProductionQualityId;
            }
            set
            {
                // Mirrors the value into BomModel.ProductionQualityId, with null stored as 0.
                // Clearing or zeroing the quality leaves the flute and liners untouched.
                this.PrototypeModel.Entity.ProductionQualityId = value;
                this.BomModel.ProductionQualityId = value.GetValueOrDefault();

                if (!value.IsNullOrZero())
                {
                    this.FluteDefinitionId = null;
                    this.OuterlinerId = null;
                    this.LastInnerlinerId = null;
                    // This runs after the flute setter has already nulled _thickness. For example,
                    // choosing quality 5 whose flute has thickness 4.0 clears the flute
                    // (_thickness becomes null and BCT runs once), then loads 4.0 here. A quality
                    // without a flute leaves _thickness null.
                    this._thickness = DbContext.Qualities.Where(x => x.Id == value && x.FluteId != null).Select(x => x.FluteDefinition.Thickness).FirstOrDefault();
                }

                this.NotifyPropertyChanged("ProductionQualityId");

                // CalculateBCT runs after the flute fields may have been cleared. A non-zero
                // quality loads _thickness from its flute, as Initialize does; otherwise it stays
                // as the flute setter last left it.
                this.CalculateBCT();
            }
        }
        public int? FluteDefinitionId
        {
            get
            {
                return this.PrototypeModel?.Entity.FluteDefinitionId;
            }
            set
            {
                // Choosing a real flute clears both qualities. The ProductionQualityId setter then
                // recalculates BCT with the old thickness, and the lookup here replaces it.
                // Clearing the flute nulls _thickness, so the following CalculateBCT runs without
                // a thickness.
                this.PrototypeModel.Entity.FluteDefinitionId = value;

                if (!value.IsNullOrZero())
                {
                    this.QualityId = null;
                    this.ProductionQualityId = null;

                    // Reads the id back through the property, which returns the entity value just
                    // written. An id with no matching row gives null.
                    this._thickness = DbContext.FluteDefinitions.Where(x => x.Id == this.FluteDefinitionId).Select(x => x.Thickness).FirstOrDefault();
                }
                else
                {
                    this._thickness = null;
                }

                this.NotifyPropertyChanged("FluteDefinitionId");

                this.CalculateBCT();
            }
        }
        public int? OuterlinerId
        {
            get
            {
                return this.PrototypeModel?.Entity.OuterlinerId;

            }
            set
            {
                // A real outer liner clears both qualities. That recalculates BCT through
                // ProductionQualityId but leaves _thickness as it was. Null or zero changes
                // nothing else.
                this.PrototypeModel.Entity.OuterlinerId = value;

                if (!value.IsNullOrZero())
                {
                    this.QualityId = null;
                    this.ProductionQualityId = null;
                }

                this.NotifyPropertyChanged("OuterlinerId");
            }
        }
        public int? LastInnerlinerId
        {
            get
            {
                return this.PrototypeModel?.Entity.LastInnerlinerId;
            }
            set
            {
                // Follows the same rule as the outer liner: a real inner liner id clears both
                // quality selections.
                this.PrototypeModel.Entity.LastInnerlinerId = value;

                if (!value.IsNullOrZero())
                {
                    this.QualityId = null;
                    this.ProductionQualityId = null;
                }

                this.NotifyPropertyChanged("LastInnerlinerId");
            }
        }

        public List<BomComponent> BomComponents
        {
            get
            {
                // Returns a new filtered list on every read. It holds only non-deleted components
                // that have a routing, so adding to the returned list does not reach the entity.
                // ManageBomComponent changes the entity collection and raises this name again.
                if (this.BomModel == null)
                    return null;

                return this.BomModel.Entity.BomComponents
                    .Where(x => !x.IsDeleted && x.BomRouting != null)
                    .ToList();
            }
        }
        public int? FefcoBoxId
        {
            get
            {
                return this.BomModel?.Entity.BomDetail.FefcoBoxId;
            }
            set
            {
                // A real box id loads that box with First, which throws when no row matches. If
                // the box carries a product category, it overwrites the bom's ProductCategoryId. A
                // box without a category leaves the current category alone.
                this.BomModel.Entity.BomDetail.FefcoBoxId = value;

                if (!this.BomModel.Entity.BomDetail.FefcoBoxId.IsNullOrZero())
                {
                    var config = this.DbContext.FefcoBoxes.Where(x => x.Id == this.BomModel.Entity.BomDetail.FefcoBoxId).First();
                    if (!config.ProductCategoryId.IsNullOrZero())
                    {
                        this.BomModel.Entity.BomDetail.ProductCategoryId = config.ProductCategoryId.Value;
                    }

                }

                this.NotifyPropertyChanged("FefcoBoxId");
            }
        }

        public bool ShouldSwitchWidthLengthKeys { get { return BomModel.ShouldSwitchWidthLengthKeys; } }
        /// <summary>
        /// Always false here, whatever the bom says.
        /// </summary>
        public bool CustomizedShouldSwitchWidthLengthKeys { get { return false; } }

        public int LayersPerPallet
        {
            get => this.PrototypeModel.LayersPerPallet;
            // Only a real change does work. It stores the value, runs the parameter-based BCT
            // calculation on the bom and prototype entities, then raises BomModel so bindings that
            // go through it re-read the results. ContentWeightKg and BctStacksPerPallet follow the
            // same steps.
            set
            {
                if (this.PrototypeModel.LayersPerPallet != value)
                {
                    this.PrototypeModel.LayersPerPallet = value;
                    this.NotifyPropertyChanged("LayersPerPallet");
                    QualityHelper.GetCalculatedBCTFromParams(DbContext, BomModel.Entity, PrototypeModel.Entity);
                    this.NotifyPropertyChanged("BomModel");
                }
            }
        }

        public decimal ContentWeightKg
        {
            get => this.BomModel.Entity.BomDetail.ContentWeightKg;
            set
            {
                if (this.BomModel.Entity.BomDetail.ContentWeightKg != value)
                {
                    this.BomModel.Entity.BomDetail.ContentWeightKg = value;
                    this.NotifyPropertyChanged("ContentWeightKg");
                    QualityHelper.GetCalculatedBCTFromParams(DbContext, BomModel.Entity, PrototypeModel.Entity);
                    this.NotifyPropertyChanged("BomModel");
                }
            }
        }

        public int? BctStacksPerPallet
        {
            get => this.BomModel.Entity.BomDetail.BctStacksPerPallet;
            set
            {
                if (this.BomModel.Entity.BomDetail.BctStacksPerPallet != value)
                {
                    this.BomModel.Entity.BomDetail.BctStacksPerPallet = value;
                    this.NotifyPropertyChanged("BctStacksPerPallet");
                    QualityHelper.GetCalculatedBCTFromParams(DbContext, BomModel.Entity, PrototypeModel.Entity);
                    this.NotifyPropertyChanged("BomModel");
                }
            }
        }
        // This is a ERP.Database.FluteDefinition.Thickness
        private decimal? _thickness { get; set; }

        public int BoxWidth
        {
            get => this.BomModel.Entity.BomDetail.BoxWidth;
            // CalculateBCT runs only when the width actually changes, but the notification is
            // raised on every set. Bindings therefore refresh even when the same value is written
            // back.
            set
            {
                if (this.BomModel.Entity.BomDetail.BoxWidth != value)
                {
                    this.BomModel.Entity.BomDetail.BoxWidth = value;
                    CalculateBCT();
                }

                this.NotifyPropertyChanged("BoxWidth");
            }
        }
        public int BoxLength
        {
            get => this.BomModel.Entity.BomDetail.BoxLength;
            set
            {
                if (this.BomModel.Entity.BomDetail.BoxLength != value)
                {
                    this.BomModel.Entity.BomDetail.BoxLength = value;
                    CalculateBCT();
                }

                this.NotifyPropertyChanged("BoxLength");
            }
        }
        /// <summary>
        /// ECT feeds CalculateBCT directly, along with _thickness and the production quality.
        /// </summary>
        public decimal? Ect
        {
            get => this.BomModel.Entity.BomDetail.Ect;
            set
            {
                if (this.BomModel.Entity.BomDetail.Ect != value)
                {
                    this.BomModel.Entity.BomDetail.Ect = value;
                    CalculateBCT();
                }

                this.NotifyPropertyChanged("Ect");
            }
        }

        public DelegateCommand OpenActivitiesCommand
        {
            get
            {
                // Each command is built on first read and cached. Dispose nulls some of these
                // fields, and a later read would build a fresh command.
                if (this._openActivitiesCommand == null)
                {
                    this._openActivitiesCommand = new DelegateCommand(param => OpenActivities());
                }

                return this._openActivitiesCommand;
            }
        }
        public DelegateCommand ManageProductCommand
        {
            get
            {
                if (this._manageProductCommand == null)
                {
                    // CanManageProduct queries the database. RaiseCanExecuteChanged is called
                    // after loading and after ManageProduct, so the enabled state is re-evaluated
                    // there.
                    this._manageProductCommand = new DelegateCommand(param => ManageProduct(), param => CanManageProduct());
                }

                return this._manageProductCommand;
            }
        }
        public DelegateCommand OpenScoresCommand
        {
            get
            {
                if (this._openScoresCommand == null)
                {
                    this._openScoresCommand = new DelegateCommand(param => OpenScores(), param => CanOpenScores());
                }

                return this._openScoresCommand;
            }
        }
        public DelegateCommand ManageBomComponentCommand
        {
            get
            {
                if (this._manageBomComponentCommand == null)
                {
                    this._manageBomComponentCommand = new DelegateCommand((param) => ManageBomComponent((BomComponent)param));
                }

                return this._manageBomComponentCommand;
            }
        }
        public DelegateCommand SaveCommand
        {
            get
            {
                if (this._saveCommand == null)
                {
                    this._saveCommand = new DelegateCommand((param) => Save(), param => CanSave());
                }

                return this._saveCommand;
            }
        }
        public DelegateCommand CancelCommand
        {
            get
            {
                if (this._cancelCommand == null)
                {
                    this._cancelCommand = new DelegateCommand((param) => Cancel(), param => CanCancel());
                }

                return this._cancelCommand;
            }
        }
        public DelegateCommand DeleteCommand
        {
            get
            {
                if (this._deleteCommand == null)
                {
                    this._deleteCommand = new DelegateCommand(param => Delete(), param => CanDelete());
                }

                return this._deleteCommand;
            }
        }
        public DelegateCommand OpenNotesCommand
        {
            get
            {
                if (this._openNotesCommand == null)
                {
                    this._openNotesCommand = new DelegateCommand(param => OpenNotes(), param => CanOpenNotes());
                }

                return this._openNotesCommand;
            }
        }
        public DelegateCommand OpenAttachmentsCommand
        {
            get
            {
                if (this._openAttachmentsCommand == null)
                {
                    this._openAttachmentsCommand = new DelegateCommand(param => OpenAttachments(), param => CanOpenAttachments());
                }

                return this._openAttachmentsCommand;
            }
        }
        public DelegateCommand ExportCommand
        {
            get
            {
                if (this._exportCommand == null)
                {
                    this._exportCommand = new DelegateCommand(param => Export(), param => CanExport());
                }

                return this._exportCommand;
            }
        }
        public DelegateCommand CalculateFefcoExpressionsCommand
        {
            get
            {
                if (this._calculateFefcoExpressionsCommand == null)
                {
                    this._calculateFefcoExpressionsCommand = new DelegateCommand(param => CalculateFefcoExpressions(), param => CanCalculateFefcoExpressions());
                }

                return this._calculateFefcoExpressionsCommand;
            }
        }
        public DelegateCommand OpenEstimatesBuilderCommand
        {
            get
            {
                if (this._openEstimatesBuilderCommand == null)
                {
                    this._openEstimatesBuilderCommand = new DelegateCommand(param => OpenEstimatesBuilder(), param => CanOpenEstimatesBuilder());
                }

                return this._openEstimatesBuilderCommand;
            }
        }

        public DelegateCommand PrintBomCommand
        {
            get
            {
                if (this._printBomCommand == null)
                {
                    this._printBomCommand = new DelegateCommand(param => PrintBom(), param => CanPrintBom());
                }

                return this._printBomCommand;
            }
        }

        public DelegateCommand CreateQuoteCommand
        {
            get
            {
                if (this._createQuoteCommand == null)
                {
                    this._createQuoteCommand = new DelegateCommand(param => CreateQuote(), param => CanCreateQuote());
                }

                return this._createQuoteCommand;
            }
        }

        public DelegateCommand OpenBomDetailBctValuesCommand
        {
            get
            {
                if (this._openBomDetailBctValuesCommand == null)
                {
                    this._openBomDetailBctValuesCommand = new DelegateCommand(param => OpenBomDetailBctValues(), param => CanOpenBomDetailBctValues());
                }

                return this._openBomDetailBctValuesCommand;
            }
        }

        public bool IsLoading
        {
            get
            {
                return this._isLoading;
            }
            set
            {
                this._isLoading = value;
                this.NotifyPropertyChanged("IsLoading");
            }
        }
        public bool PrototypeCanBeModified
        {
            get => this._prototypeCanBeModified;
            set
            {
                this._prototypeCanBeModified = value;
                this.NotifyPropertyChanged("PrototypeCanBeModified");
            }
        }
        public UserControl BomTypeContent
        {
            get => _bomTypeContent;
            set
            {
                this._bomTypeContent = value;
                this.NotifyPropertyChanged("BomTypeContent");
            }
        }

        public CancellationTokenSource CancellationTokenSource
        {
            // Created on demand. Initialize and Dispose cancel and drop the source, so the next
            // read makes a new one.
            get
            {
                if (this._cancellationTokenSource == null)
                    this._cancellationTokenSource = new CancellationTokenSource();

                return this._cancellationTokenSource;
            }
            set
            {
                this._cancellationTokenSource = value;
            }
        }

        /// <summary>
        /// None means no load is in progress. Initialize stores the live token here after its short
        /// delay and resets it to None at the end. Initialize and Dispose cancel only when it is
        /// not None.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        #endregion Properties

        #region Constructor

        /// <summary>
        /// The constructor returns before any data is loaded. _onSave is stored first because the
        /// load never calls it, and the load is started through _initializeAndReport so that its
        /// errors are reported rather than lost.
        /// </summary>
        public PrototypeEditViewModel(int id, Func<Task> onSave)
            : base(true)
        {
            this._onSave = onSave;

            this._initializeAndReport(id);
        }

        #endregion Constructor

        #region Methods

        public async Task Initialize(int id)
        {
            // A load still in progress is cancelled and its source is disposed and dropped. The
            // next read of CancellationTokenSource then creates a fresh source for this load.
            if (this._currentCancellationToken != CancellationToken.None)
            {
                this.CancellationTokenSource.Cancel();
                this.CancellationTokenSource.Dispose();
                this.CancellationTokenSource = null;
            }

            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoading = true;
            });

            // Waits 200 ms before taking the token from whichever source is current. The token is
            // only passed to the prototype-type query, so that is where a cancellation surfaces as
            // OperationCanceledException.
            await Task.Delay(200);
            this._currentCancellationToken = this.CancellationTokenSource.Token;

            // FirstAsync throws when no prototype has this id. _initializeAndReport then shows the
            // message as an error notification.
            var prototype = await this._getPrototype(this.DbContext, id);
            this.PrototypeModel = new PrototypeModel(prototype);

            // The bom is loaded with its detail, routings, score types and BCT values included.
            // Later steps read these without further queries.
            var bom = await this._getBom(this.DbContext, prototype.BomId);
            this.BomModel = new BomModel()
            {
                Entity = bom,
            };

            // Editing stays allowed only if the prototype is not concluded and has no non-deleted
            // validation log. Either condition makes the screen read-only through
            // PrototypeCanBeModified.
            this.PrototypeCanBeModified = !this.PrototypeModel.Entity.IsConcluded
                                          && !await this.DbContext.PrototypeValidationLogs
                                                                  .Where(x => x.PrototypeId == this.PrototypeModel.Entity.Id && !x.IsDeleted)
                                                                  .AnyAsync();

            var prototypeType = await this.DbContext.PrototypeTypes
                                  .Where(x => x.Id == this.PrototypeModel.Entity.PrototypeTypeId)
                                  .FirstOrDefaultAsync(this._currentCancellationToken);

            this.BomModel.PrototypeType = prototypeType ?? new PrototypeType();

            if (prototypeType?.BomType == 2)
                this.BomTypeContent = new BagBomPrototype();
            else
                this.BomTypeContent = new BoxBomPrototype();

            //Enable Open Estimates Builder Command if needed
            this.OpenEstimatesBuilderCommand.RaiseCanExecuteChanged();

            //Additional Fields
            this.AdditionalFieldsViewModel = new AdditionalFieldsViewModel<Prototype, PrototypeModel>(this.DbContext.AdditionalFieldDefinitions, this.DbContext.AdditionalFields, this.PrototypeModel, false, prototypeType?.Code);

            // When any non-deleted additional-field definition targets the "Bom" entity, a second
            // field view model is built for the bom. Its fields are appended to the prototype's
            // list, so one list is shown and validated.
            if (await this.DbContext.AdditionalFieldDefinitions.AnyAsync(x => !x.IsDeleted && x.Table.EntityName == "Bom"))
            {
                var bomCodeAFVM = new AdditionalFieldsViewModel<Bom, BomModel>(this.DbContext.AdditionalFieldDefinitions, this.DbContext.AdditionalFields, this.BomModel);

                foreach (var af in bomCodeAFVM.AdditionalFields)
                {
                    this.AdditionalFieldsViewModel.AdditionalFields.Add(af);
                }

            }

            this.BomScoreTypesInnerViewModel = new BomScoreTypesInnerViewModel(this.BomModel, this.DbContext, null, null);

            CustomerDestination customerDestination = null;

            // A destination id is resolved to its CustomerDestination row in a short-lived
            // context. First throws if no row matches. The row's Id preselects the customer
            // destination search list, and 0 is passed when there is no destination.
            if (!bom.BomDetail.DestinationId.IsNullOrZero())
            {
                using (var _DbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    customerDestination = _DbContext.CustomersDestinations.Where(x => x.DestinationId == bom.BomDetail.DestinationId.Value).First();
                }
            }

            this.BomModel._initQualityProperties();

            // This chooses where the initial thickness comes from. For example, flute 3 with
            // production quality 0 or null uses the flute's thickness. Flute null with production
            // quality 0 takes the second branch and finds no quality row, giving null. Flute null
            // with production quality null leaves _thickness at null.
            if (this.FluteDefinitionId != null && this.PrototypeModel.Entity.ProductionQualityId.IsNullOrZero())
            {
                this._thickness = this.DbContext.FluteDefinitions.Where(x => x.Id == this.FluteDefinitionId).Select(x => x.Thickness).FirstOrDefault();
            }
            else if (this.PrototypeModel.Entity.ProductionQualityId != null)
            {
                this._thickness = this.DbContext.Qualities.Where(x => x.Id == this.PrototypeModel.Entity.ProductionQualityId && x.FluteId != null).Select(x => x.FluteDefinition.Thickness).FirstOrDefault();
            }

            // Runs once the models, quality properties and thickness are in place, so the first
            // BCT shown matches the loaded data.
            this.CalculateBCT();

            // The search list view models are built off the UI thread. Each setter marshals its
            // assignment through the application dispatcher.
            await Task.Run(() =>
            {
                this.CustomersSearchListViewModel = new CustomersSearchListViewModel(prototype.CustomerId);
                this.ProductCategoriesSearchListViewModel = new ProductCategoriesSearchListViewModel(bom.BomDetail.ProductCategoryId.GetValueOrDefault());
                this.CustomerDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(customerDestination?.Id ?? 0);
                this.FefcoBoxesSearchListViewModel = new FefcoBoxesSearchListViewModel(bom.BomDetail.FefcoBoxId.GetValueOrDefault());
                this.RequestQualitiesSearchListViewModel = new QualitiesSearchListViewModel(prototype.QualityId.GetValueOrDefault(), this.Window);
                this.ProductionQualitiesSearchListViewModel = new QualitiesSearchListViewModel(prototype.ProductionQualityId.GetValueOrDefault(), this.Window);
                this.PalletTypesSolmelioSearchListViewModel = new PalletTypesDynaSearchListViewModel(this.PrototypeModel.Entity.PalletTypeId.GetValueOrDefault(), this.Window);
            });

            // Command states, the component list and the loading flag are refreshed only when the
            // application has a main window. Without one, IsLoading stays true.
            if (Application.Current.MainWindow != null)
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    this.SaveCommand.RaiseCanExecuteChanged();
                    this.DeleteCommand.RaiseCanExecuteChanged();
                    this.PrintBomCommand.RaiseCanExecuteChanged();
                    this.ManageProductCommand.RaiseCanExecuteChanged();
                    this.CreateQuoteCommand.RaiseCanExecuteChanged();

                    this.NotifyPropertyChanged("BomComponents");

                    this.IsLoading = false;
                });
            }

            // Marks the load as finished, so a later Initialize or Dispose does not cancel a
            // source that no longer has a load running.
            this._currentCancellationToken = CancellationToken.None;
        }

        /// <summary>
        /// async void lets the constructor start the load without waiting. A cancelled load ends
        /// silently. Any other exception clears the loading flag and shows its message as an error
        /// notification.
        /// </summary>
        private async void _initializeAndReport(int id)
        {
            try
            {
                await this.Initialize(id);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                this.IsLoading = false;
                NotificationAlertManager.Send(Properties.Resources.ResourceManager.GetString("Entities.Default.Properties.Errors.Label"), ex.Message, NotificationType.Error);
            }
        }

        public override async Task OnValidationTickElapsed()
        {
            // _checkMissingBctCalcValues contains no await, so it runs to completion before the
            // base tick does its own work.
            this._checkMissingBctCalcValues();

            await base.OnValidationTickElapsed();
        }

        public bool CanSave()
        {
            return this.PrototypeModel != null;
        }

        /// <summary>
        /// Returns false when validation fails or when the prototype save returns null. The bom and
        /// its routings are copied into the prototype model before saving, so the save writes them
        /// as one unit. CreateQuote passes false to skip _onSave, and its quote window runs the
        /// callback when it closes.
        /// </summary>
        public async Task<bool> Save(bool notQuoteCreation = true)
        {
            var validated = await this._validate();

            if (!validated)
            {
                return false;
            }

            await this.PrototypeModel.SetBom(this.BomModel.Entity, this.DbContext);
            await this.PrototypeModel.SetBomRoutings(this.BomModel.Entity, this.DbContext);

            var savedProtoype = await this.PrototypeModel.Save(this.DbContext);

            if (savedProtoype != null)
            {
                if (this._onSave != null && notQuoteCreation)
                    await this._onSave();

                return true;
            }

            return false;
        }
        /// <summary>
        /// Errors and warnings are handled in two passes. Errors from the prototype, bom and
        /// additional-field validators are collected one per line, in that order. Any error shows
        /// one dialog and blocks the save. Warnings are checked only after errors pass, are shown
        /// in a separate dialog, and do not block.
        /// </summary>
        private async Task<bool> _validate()
        {
            if (this.PrototypePrototypeValidator == null)
            {
                this.PrototypePrototypeValidator = new PrototypePrototypeValidator();
            }

            if (this.PrototypeBomValidator == null)
            {
                this.PrototypeBomValidator = new BomValidator();
            }

            if (this.PrototypeBomWarningValidator == null)
            {
                this.PrototypeBomWarningValidator = new PrototypeBomWarningValidator();
            }

            if (this.AdditionalFieldValidator == null)
            {
                this.AdditionalFieldValidator = new AdditionalFieldModel.AdditionalFieldValidator();
            }

            // The validators run on the thread pool. Dialogs are shown after the awaits return.
            var prototypeResult = await Task.Run(() => this.PrototypePrototypeValidator.Validate(this.PrototypeModel));
            var bomResult = await Task.Run(() => this.PrototypeBomValidator.Validate(this.BomModel));

            var additionalFailures = new List<ValidationFailure>();

            await Task.Run(() =>
            {
                // Every field in the merged list is checked, including the bom fields that
                // Initialize appended.
                foreach (AdditionalFieldModel af in this.AdditionalFieldsViewModel.AdditionalFields)
                {
                    var validationResult = this.AdditionalFieldValidator.Validate(af);
                    additionalFailures.AddRange(validationResult.Errors);
                }
            });

            if (prototypeResult.Errors.Any() || bomResult.Errors.Any() || additionalFailures.Any())
            {
                var stringBuilder = new StringBuilder();

                foreach (var e in prototypeResult.Errors)
                {
                    stringBuilder.AppendLine(e.ErrorMessage);
                }

                foreach (var e in bomResult.Errors)
                {
                    stringBuilder.AppendLine(e.ErrorMessage);
                }

                foreach (var e in additionalFailures)
                {
                    stringBuilder.AppendLine(e.ErrorMessage);
                }

                var dialogSettings = new MetroDialogSettings
                {
                    AffirmativeButtonText = "OK"
                };

                var result = await DialogManager.ShowMessageAsync(this.Window, Properties.Resources.ResourceManager.GetString("Entities.Default.Properties.Errors.Label"), stringBuilder.ToString(), MessageDialogStyle.Affirmative, dialogSettings);

                return false;
            }


            var warningResult = await Task.Run(() => this.PrototypeBomWarningValidator.Validate(this.BomModel));

            if (warningResult.Errors.Any())
            {
                var stringBuilder = new StringBuilder();

                foreach (var e in warningResult.Errors)
                {
                    stringBuilder.AppendLine(e.ErrorMessage);
                }

                var dialogSettings = new MetroDialogSettings
                {
                    AffirmativeButtonText = "OK"
                };

                var result = await DialogManager.ShowMessageAsync(this.Window, Properties.Resources.ResourceManager.GetString("Default.Messages.Warning.Label"), stringBuilder.ToString(), MessageDialogStyle.Affirmative, dialogSettings);
            }

            return true;
        }
        private bool CanCancel()
        {
            return true;
        }
        /// <summary>
        /// Cancelling saves nothing. It only hands control back through the callback, if one was
        /// supplied.
        /// </summary>
        private async Task Cancel()
        {
            if (this._onSave != null)
                await this._onSave();
        }
        private bool CanDelete()
        {
            return this.PrototypeModel != null;
        }
        private async Task Delete()
        {
            // Deletion is refused while any non-deleted prototype names this one as its father.
            // The check uses AsNoTracking, so no rows are attached to the shared context.
            if (await this.DbContext.Prototypes.Where(x => x.FatherPrototypeId == this.PrototypeModel.Entity.Id && !x.IsDeleted).AsNoTracking().AnyAsync())
            {
                NotificationAlertManager.Send(Properties.Resources.Default_Tooltips_DeleteDisabled_Text, Properties.Resources.Entities_Prototype_Properties_DeleteError_Label, NotificationType.Error);
                return;
            }

            if (await DialogsManager.PromptDeletionDialog(this.Window))
            {
                // The delete runs on the thread pool after the user confirms. A false result shows
                // an error notification and leaves the screen open.
                var result = await Task.Run(() => this.PrototypeModel.Delete(this.DbContext));

                if (result)
                {
                    await this._onSave();
                }
                else
                {
                    NotificationAlertManager.Send(Properties.Resources.Default_Tooltips_DeleteDisabled_Text, string.Empty, NotificationType.Error);
                }
            }
        }

        public bool CanPrintBom()
        {
            if (this.PrototypeModel != null)
                return true;

            return false;
        }

        /// <summary>
        /// The user chooses an external or internal layout only when the external template body
        /// file exists; otherwise the internal "Bom" template is used. The bom is reloaded through
        /// a new BomModel with the default edit includes. The customized-code branch exports one
        /// PDF per model and opens them all, while the other branch exports once. Any failure
        /// closes the loader and reports the message.
        /// </summary>
        public async void PrintBom()
        {
            bool exportExternalBom = false;

            // Affirmative means the external layout. Dismissing or choosing the negative button
            // keeps the internal one.
            if (ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientPdfTemplatesPath() + @"\ExternalBom\Model\Body.xml"))
            {
                var dialogSettings = new MetroDialogSettings
                {
                    AffirmativeButtonText = Properties.Resources.ComboBoxes_BoxSizePrintingModes_Items_External,
                    NegativeButtonText = Properties.Resources.ComboBoxes_BoxSizePrintingModes_Items_Internal,
                };

                var message = await DialogManager.ShowMessageAsync(Application.Current.MainWindow as MetroWindow, Properties.Resources.Default_Actions_Export_ChooseType_Text, string.Empty, MessageDialogStyle.AffirmativeAndNegative, dialogSettings);

                if (message == MessageDialogResult.Affirmative)
                {
                    exportExternalBom = true;
                }
            }

            var loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty);
            loader.SetIndeterminate();

            try
            {
                List<BomModel> modelList = new List<BomModel>();
                BomModel bomModel = new BomModel(this.PrototypeModel.Entity.BomId, this.DbContext, BomModel.DefaultEditIncludes);

                bomModel._initModel();

                modelList.Add(bomModel);

                var pdfExporter = new PdfExporter<Bom>()
                {
                    DataSource = modelList
                };

                PdfTemplate pdfTemplate;

                // FirstOrDefault picks the template by its type item name and yields null when
                // none matches. PdfTemplateModel receives whatever was found.
                if (exportExternalBom)
                {
                    pdfTemplate = this.DbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "ExternalBom");
                }
                else
                {
                    pdfTemplate = this.DbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "Bom");
                }

                var pdfTemplateModel = new PdfTemplateModel(pdfTemplate);

                if (Components.CustomizedCode.IsMilalor())
                {
                    var paths = new List<string>();
                    foreach (var model in pdfExporter.DataSource as List<BomModel>)
                    {
                        var pe = new PdfExporter<Bom>() { DataSource = new List<BomModel>() { model } };
                        paths.Add(
                            await Exporter.ExportTask(pe, pdfTemplateModel, null, null, new Progress<int>(), false, true)
                        );
                    }
                    // In this branch the loader closes before the files are opened. In the other
                    // branch it closes after Process.Start returns.
                    await loader.CloseAsync();
                    Domain.Utilities.ProcessExtensions.StartAll(paths);
                }
                else
                {
                    var path = await Exporter.ExportTask(pdfExporter, pdfTemplateModel, null, null, new Progress<int>(), false, true);

                    Process.Start(path);

                    await loader.CloseAsync();
                }
            }
            catch (Exception ex)
            {
                if (loader.IsOpen)
                    await loader.CloseAsync();

                NotificationAlertManager.Send(Properties.Resources.ResourceManager.GetString("Entities.Default.Properties.Errors.Label"), ex.Message, NotificationType.Error);
            }
        }

        public int? NotesCount
        {
            get
            {
                // The first read builds a temporary notes view model only to take its count, then
                // disposes it. Its callback writes later counts back through the setter, which
                // raises the change.
                if (!this._notesCount.HasValue && this.PrototypeModel != null)
                {
                    using (var notesViewModel = new NotesViewModel<Prototype, PrototypeModel>(this.DbContext.NoteUsages, this.DbContext.Notes, this.PrototypeModel, false, (count) =>
                        this.NotesCount = count))
                    {
                        this._notesCount = notesViewModel.NotesCount;
                    }
                }

                return _notesCount;
            }
            set
            {
                _notesCount = value;
                this.NotifyPropertyChanged("NotesCount");
            }
        }
        private bool CanOpenNotes()
        {
            return true;
        }
        private void OpenNotes()
        {
            // The callback keeps NotesCount current while notes are added or removed in the
            // dialog.
            using (var vm = new NotesViewModel<Prototype, PrototypeModel>(this.DbContext.NoteUsages, this.DbContext.Notes, this.PrototypeModel, false, (count) =>
                this.NotesCount = count))
            {
                var view = new NotesWindow(vm);

                WindowsManager.OpenWindowDialog(view, this.Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
            }
        }

        public int? AttachmentsCount
        {
            get
            {
                // Mirrors NotesCount: a temporary attachments view model supplies the first count,
                // and its callback pushes later counts through the setter.
                if (!this._attachmentsCount.HasValue && this.PrototypeModel != null)
                {
                    using (var attachmentsViewModel = new AttachmentsViewModel<Prototype, PrototypeModel>(this.DbContext.AttachmentTypes, this.DbContext.Attachments, this.PrototypeModel, false, (count) =>
                        this.AttachmentsCount = count))
                    {
                        this._attachmentsCount = attachmentsViewModel.AttachmentsCount;
                    }
                }

                return _attachmentsCount;
            }
            set
            {
                _attachmentsCount = value;
                this.NotifyPropertyChanged("AttachmentsCount");
            }
        }
        private bool CanOpenAttachments()
        {
            return true;
        }
        private void OpenAttachments()
        {
            using (var vm = new AttachmentsViewModel<Prototype, PrototypeModel>(this.DbContext.AttachmentTypes, this.DbContext.Attachments, this.PrototypeModel, false, (count) =>
                this.AttachmentsCount = count))
            {
                var view = new AttachmentsWindow(vm);

                WindowsManager.OpenWindowDialog(view, this.Window, App.Resources.GetByKey("Default.Tooltips.Attachments.Text"));
            }
        }

        /// <summary>
        /// Shows the prototype's activities in a fixed 800 by 800 child window, centred, without
        /// the maximise button, as a dialog owned by this view's window.
        /// </summary>
        private void OpenActivities()
        {
            var view = new PrototypeActions(this.PrototypeModel.Entity.Id);

            var window = new Child(view);
            window.SetStaticDimensions(800, 800);
            window.ShowMaxRestoreButton = false;
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.WindowState = WindowState.Normal;

            WindowsManager.OpenWindowDialog(window, this.Window, Properties.Resources.Views_MainWindow_Menu_Items_Activities_Text);
        }

        private bool CanExport()
        {
            return true;
        }
        /// <summary>
        /// Exports the prototype using the "Prototype" PDF template. If the prototype id is 0, the
        /// export continues only when the user answers Yes. It uses its own context with lazy
        /// loading enabled and loads a fresh PrototypeModel by id, so the PDF reads what the
        /// database holds.
        /// </summary>
        public async Task Export()
        {
            if (((int?)this.PrototypeModel.Entity.Id).IsNullOrZero())
            {
                var dialogSettings = new MetroDialogSettings
                {
                    AffirmativeButtonText = Properties.Resources.ResourceManager.GetString("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = Properties.Resources.ResourceManager.GetString("Default.Actions.No.Button.Text"),
                };

                var message = await DialogManager.ShowMessageAsync(this.Window, Properties.Resources.ResourceManager.GetString("Dialogs.ConfirmSavePrototype.Message.Text"), string.Empty, MessageDialogStyle.AffirmativeAndNegative, dialogSettings);

                if (message != MessageDialogResult.Affirmative)
                    return;
            }

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = true;

                using (var prototypeModel = new PrototypeModel(this.PrototypeModel.Entity.Id, dbContext))
                {
                    string path = "";
                    var loader = await DialogManager.ShowProgressAsync(this.Window, string.Empty, string.Empty);
                    loader.SetIndeterminate();

                    try
                    {
                        var pdfExporter = new PdfExporter<Prototype>()
                        {
                            DataSource = prototypeModel
                        };

                        // First throws when no "Prototype" template exists. The empty catch
                        // discards that and any export error, and the loader is closed either way.
                        var pdfTemplate = dbContext.PdfTemplates.Where(x => x.TypeIdComboBoxItem.Name == "Prototype").AsNoTracking().First();

                        using (var pdfTemplateModel = new PdfTemplateModel(pdfTemplate))
                        {
                            path = await Exporter.ExportTask(pdfExporter, pdfTemplateModel, null, null, new Progress<int>(), false, true);

                            ERP.Domain.Utilities.ProcessExtensions.Start(path);
                        }
                    }
                    catch (Exception) { }

                    await loader.CloseAsync();
                }
            }
        }

        private bool CanOpenScores()
        {
            return true;
        }
        private void OpenScores()
        {
            // The scores control edits through the score-type view model that Initialize built on
            // this bom. When the dialog closes, the bom's vertical and horizontal score strings
            // are re-announced so their summaries refresh.
            var bomScoresUserControl = new UserControls.Boms.BomDetails.BomScores.BomScores()
            {
                DataContext = this.BomScoreTypesInnerViewModel,
            };

            var bomScoresWindow = new Child(bomScoresUserControl);

            bomScoresWindow.SetStaticDimensions(800, 800);
            bomScoresWindow.ShowMaxRestoreButton = false;
            bomScoresWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            bomScoresWindow.WindowState = WindowState.Normal;

            WindowsManager.OpenWindowDialog(bomScoresWindow, this.Window, Properties.Resources.Boms_TabControls_Paper_Scores_Label, () =>
            {
                this.BomModel.NotifyPropertyChanged("VerticalScoresString");
                this.BomModel.NotifyPropertyChanged("HorizontalScoresString");
            });
        }
        /// <summary>
        /// A null argument adds a new component, and any other argument removes that one.
        /// </summary>
        private void ManageBomComponent(BomComponent bomComponent)
        {
            if (bomComponent == null)
            {
                #region DEFAULT VALUES INSIDE A BomComponent

                // On an empty collection, a blank component without a routing is added first. The
                // BomComponents list hides it because it has no routing, but it still counts
                // toward the sequence below.
                if (!this.BomModel.Entity.BomComponents.Any())
                {
                    this.BomModel.Entity.BomComponents.Add(new BomComponent());
                }

                // The sequence is the number of non-deleted components before the new one is
                // added. For example, an empty collection gets the blank component, so the new
                // component is sequence 1. Three existing components give sequence 3.
                int sequence = this.BomModel.Entity.BomComponents.Where(x => !x.IsDeleted).Count();

                // The insert mode id comes from application settings. The new routing starts with
                // one piece in and one out.
                int normalBomRoutingInsertModeId = Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingInsertModes:Normal");

                var bomComponentToAdd = new BomComponent()
                {
                    BomRouting = new BomRouting()
                    {
                        NumberIn = 1,
                        NumberOut = 1,
                        Sequence = sequence,
                        InsertModeId = normalBomRoutingInsertModeId,
                    },
                };

                this.BomModel.Entity.BomComponents.Add(bomComponentToAdd);

                #endregion DEFAULT VALUES INSIDE A BomComponent
            }
            else
            {
                // A component the context already tracks is also removed from the BomComponents
                // set, so the removal reaches the database on the next save. A detached,
                // never-saved component is only taken out of the collection.
                if (this.DbContext.Entry(bomComponent).State != EntityState.Detached)
                {
                    this.DbContext.BomComponents.Remove(bomComponent);
                }

                this.BomModel.Entity.BomComponents.Remove(bomComponent);
            }

            this.NotifyPropertyChanged("BomComponents");
        }

        private bool CanCalculateFefcoExpressions()
        {
            return true;
        }
        private void CalculateFefcoExpressions()
        {
            // A temporary BomAddViewModel works on this same BomModel, so its dimension and score
            // changes land directly on the bom being edited. When the calculation is refused, its
            // tooltip text is shown as the error body.
            using (var viewmodel = new BomAddViewModel(this.BomModel))
            {
                if (viewmodel.CanCalculateFefcoBoxDimensions(true, PrototypeModel.Entity))
                {
                    viewmodel.CalculateFefcoBoxDimensions(true);

                    this.BomModel.NotifyPropertyChanged("VerticalScoresString");
                    this.BomModel.NotifyPropertyChanged("HorizontalScoresString");

                    this.NotifyPropertyChanged("BoxWidth");
                    this.NotifyPropertyChanged("BoxLength");
                    this.NotifyPropertyChanged("BomComponents");
                }
                else
                {
                    NotificationAlertManager.Send("CANNOT DO IT", viewmodel.CalculateFefcoBoxDimensionsButtonTooltip, NotificationType.Error);
                }
            }
        }

        private bool CanOpenEstimatesBuilder()
        {
            // Whether estimates can be opened depends only on the bom status. Initialize re-raises
            // this check once the bom is loaded.
            if (this.BomModel != null)
            {
                return BomStatusModel.CanOpenEstimate(this.BomModel.Entity.BomDetail.BomStatusId);
            }

            return false;
        }
        private void OpenEstimatesBuilder()
        {
            // The CustomizedCode.IsBeta flag chooses between the estimate hub and the estimates
            // builder window. Both open non-modally, titled with the bom code, and receive
            // _onPrototypeSave to call back.
            if (Components.CustomizedCode.IsBeta)
            {
                WindowsManager.OpenWindow(new Child(new EstimateHub(BomModel.Entity, default, default, _onPrototypeSave))
                {
                    SizeToContent = SizeToContent.Manual,
                    WindowState = WindowState.Maximized,
                },
                Properties.Resources.Entities_Estimate_Properties_Title_Label + " " + this.BomModel.Entity.Code);
            }
            else
            {
                var view = new EstimatesBuilderWindow(new EstimatesBuilder(this.BomModel, null, 0, null, _onPrototypeSave))
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual,
                };

                WindowsManager.OpenWindow(view, Properties.Resources.Entities_Estimate_Properties_Title_Label + " " + this.BomModel.Entity.Code);
            }
        }
        /// <summary>
        /// Called back from the estimate windows. When a product may still be assigned, it attaches
        /// a new product, copies the bom into the prototype model and saves both. Otherwise it does
        /// nothing.
        /// </summary>
        private async Task _onPrototypeSave()
        {
            if (this.CanManageProduct())
            {
                await this.ManageProduct();
                await this.PrototypeModel.SetBom(this.BomModel.Entity, DbContext);
                await this.PrototypeModel.Save(DbContext);
            }
        }

        /// <summary>
        /// Rules in order: no bom gives false, and so does having no non-deleted product group
        /// whose material type item is named "Prototipo". A bom whose Product is new gives false.
        /// No ProductId and no Product gives true. A ProductId whose product exists with a code
        /// other than "SolmelioPrototype" gives false. For example, id 12 with code
        /// "SolmelioPrototype", or an id with no matching product, gives true.
        /// </summary>
        public bool CanManageProduct()
        {
            if (this.BomModel == null)
                return false;

            var isThereProductGroupReadyForThisnessBom = this.DbContext.ProductGroups
                .Where(x => !x.IsDeleted && x.Material.ProductTypeIdComboBoxItem.Name == "Prototipo")
                .Any();

            if (!isThereProductGroupReadyForThisnessBom)
                return false;

            if (this.BomModel.Entity.Product != null && this.BomModel.Entity.Product.IsNew)
                return false;

            if (((int?)this.BomModel.Entity.ProductId).IsNullOrZero() && this.BomModel.Entity.Product == null)
            {
                return true;
            }

            if (!((int?)this.BomModel.Entity.ProductId).IsNullOrZero())
            {
                var product = this.DbContext.Products
                    .FirstOrDefault(x => x.Id == this.BomModel.Entity.ProductId);

                if (product != null && product.Code != "SolmelioPrototype")
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Only attaches a new Product to the bom. Nothing is saved here. The two commands whose
        /// availability depends on the product are re-evaluated.
        /// </summary>
        public async Task ManageProduct()
        {
            this.BomModel.Entity.Product = new Product();
            this.ManageProductCommand.RaiseCanExecuteChanged();
            this.CreateQuoteCommand.RaiseCanExecuteChanged();
        }

        private bool CanCreateQuote()
        {
            // A quote needs a prototype that has a validation id and a bom whose status entity
            // allows quotes. Anything missing disables the command.
            if (this.PrototypeModel == null || !this.PrototypeModel.Entity.PrototypeValidationId.HasValue)
            {
                return false;
            }

            if (this.BomModel == null || this.BomModel.BomStatusEntity == null || !this.BomModel.BomStatusEntity.CanCreateQuote)
                    return false;

            return true;
        }
        /// <summary>
        /// Makes sure the bom has a product, then saves without firing _onSave. If validation
        /// fails, it stops there. Otherwise it builds a quote for the prototype's customer with one
        /// row copying the product's three descriptions. A null requested quantity becomes 0. The
        /// quote is saved through the shared context and opened maximised, and _onSave runs when
        /// that window closes.
        /// </summary>
        private async Task CreateQuote()
        {
            if (BomModel.Entity.Product == null)
            {
                await this.ManageProduct();
            }

            var validated = await this.Save(false);

            if (!validated)
                return;

            using (var quoteModel = new QuoteModel(new Quote()))
            {
                quoteModel.CustomerId = this.PrototypeModel.Entity.CustomerId;

                var newQuoteRow = new QuoteRow()
                {
                    QuoteId = quoteModel.Entity.Id,
                    RowNumber = 1,
                    ProductId = this.BomModel.Entity.ProductId,
                    Description1 = this.BomModel.Entity.Product.Description1,
                    Description2 = this.BomModel.Entity.Product.Description2,
                    Description3 = this.BomModel.Entity.Product.Description3,
                    Quantity = this.PrototypeModel.Entity.RequestedQuantity.GetValueOrDefault(),
                };

                quoteModel.Entity.QuoteRows.Add(newQuoteRow);

                quoteModel.Save(this.DbContext);

                var window = new EditWindow(new QuoteEdit(null, quoteModel.Entity.Id));

                window.WindowState = WindowState.Maximized;
                window.SizeToContent = SizeToContent.Manual;

                WindowsManager.OpenWindow(window, "Quotes.QuoteAdd.Title.Label", () =>
                {
                    if (this._onSave != null)
                        this._onSave();
                });
            }
        }

        /// <summary>
        /// Filled by _checkMissingBctCalcValues on each validation tick and announced right after.
        /// </summary>
        public string BctParamWarningString { get; set; }
        private async Task _checkMissingBctCalcValues()
        {
            // The check receives the content weight, the stacks per pallet (null passed as 0) and
            // whether any non-deleted BCT value rows exist on the bom.
            this.BctParamWarningString = BomDetailBctValueModel.CheckMissingBctCalcValues(this.ContentWeightKg, this.BomModel.Entity.BomDetail.BctStacksPerPallet.GetValueOrDefault(), this.BomModel.Entity.BomDetailBctValues.Any(x => !x.IsDeleted));

            this.NotifyPropertyChanged("BctParamWarningString");
        }

        public bool CanOpenBomDetailBctValues()
        {
            // The BCT values window is available only while at least one non-deleted calculation
            // parameter exists. The check queries the database on each evaluation.
            if (!this.DbContext.BctCalculationParams.Any(x => !x.IsDeleted))
                return false;

            return true;
        }
        public async Task OpenBomDetailBctValues()
        {
            // The window edits this BomModel and prototype entity through the shared context. It
            // also receives PrototypeCanBeModified, which Initialize set from the concluded and
            // validation-log checks.
            var userControl = new BomDetailBctValues(this.BomModel, this.PrototypeCanBeModified, this.PrototypeModel.Entity, this.DbContext);

            var window = new Child(userControl);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.SetStaticDimensions(650, 500);

            WindowsManager.OpenWindow(window, "Views.MainWindow.Menu.Items.BctCalculationParams.Text");
        }

        private async Task<Prototype> _getPrototype(ErpDatabaseContainer dbContext, int id)
        {
            // FirstAsync throws when no row matches, which ends Initialize and is reported by
            // _initializeAndReport.
            var result = await dbContext.Prototypes.Where(x => x.Id == id).FirstAsync();
            return result;
        }
        private async Task<Bom> _getBom(ErpDatabaseContainer dbContext, int id)
        {
            // The includes load what this screen reads later: the detail for sizes and BCT inputs,
            // routings for the component list, score types for the scores view model, and BCT
            // value rows for the missing-values check.
            var result = await dbContext.Boms
                .Include(x => x.BomDetail)
                .Include("BomComponents.BomRouting")
                .Include("BomScoreTypes.ScoreType")
                .Include("BomDetailBctValues")
                .Where(x => x.Id == id)
                .FirstAsync();

            return result;
        }
        /// <summary>
        /// Both models must be set before this runs. It passes the current ECT, the flute thickness
        /// and the production quality to the prototype model's calculation, then announces
        /// CalculatedBCT on the bom so its binding refreshes.
        /// </summary>
        private void CalculateBCT()
        {
            this.PrototypeModel.CalculateBCT(this.Ect, this._thickness, this.ProductionQualityId, this.BomModel);
            this.BomModel.NotifyPropertyChanged("CalculatedBCT");
        }


        #endregion Methods

        #region IDisposable

        /// <summary>
        /// The base disposal runs first. On the first disposing call, any load still in progress is
        /// cancelled, several cached commands are dropped, and both models plus several child view
        /// models are disposed and nulled. disposedValue keeps a repeat call from disposing them
        /// twice.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // The token is not None only while Initialize is running, so a finished load's
                    // source is left alone.
                    if (this._currentCancellationToken != CancellationToken.None)
                    {
                        this.CancellationTokenSource.Cancel();
                        this.CancellationTokenSource.Dispose();
                        this._cancellationTokenSource = null;
                    }

                    if (this._cancelCommand != null)
                    {
                        this._cancelCommand = null;
                    }

                    if (this._saveCommand != null)
                    {
                        this._saveCommand = null;
                    }

                    if (this._deleteCommand != null)
                    {
                        this._deleteCommand = null;
                    }

                    if (this._openNotesCommand != null)
                    {
                        this._openNotesCommand = null;
                    }

                    if (this._openAttachmentsCommand != null)
                    {
                        this._openAttachmentsCommand = null;
                    }

                    if (this._exportCommand != null)
                    {
                        this._exportCommand = null;
                    }

                    if (this._bomModel != null)
                    {
                        this._bomModel.Dispose();
                        this._bomModel = null;
                    }

                    if (this._prototypeModel != null)
                    {
                        this._prototypeModel.Dispose();
                        this._prototypeModel = null;
                    }

                    if (this._customersSearchListViewModel != null)
                    {
                        this._customersSearchListViewModel.Dispose();
                        this._customersSearchListViewModel = null;
                    }

                    if (this._additionalFieldsViewModel != null)
                    {
                        this._additionalFieldsViewModel.Dispose();
                        this._additionalFieldsViewModel = null;
                    }

                    if (this._bomScoreTypesInnerViewModel != null)
                    {
                        this._bomScoreTypesInnerViewModel.Dispose();
                        this._bomScoreTypesInnerViewModel = null;
                    }

                    if (this._productCategoriesSearchListViewModel != null)
                    {
                        this._productCategoriesSearchListViewModel.Dispose();
                        this._productCategoriesSearchListViewModel = null;
                    }
                    if (this._fefcoBoxesSearchListViewModel != null)
                    {
                        this._fefcoBoxesSearchListViewModel.Dispose();
                        this._fefcoBoxesSearchListViewModel = null;
                    }
                }

                disposedValue = true;
            }
        }

        #endregion IDisposable
    }


}
