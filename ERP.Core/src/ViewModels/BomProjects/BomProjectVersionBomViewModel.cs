/*
 * Edits the BOM attached to one version of a BOM project. The constructor either builds a new Bom
 * for a new version (duplicated from the father version's Bom, or empty) and gives it a code, or
 * loads the version's existing Bom. Setting BomModel then picks a bag or box editor control from
 * the project's prototype type. LoadDetails builds the score-types view model and four search-list
 * view models while IsLoading is true. Dimension, ECT, FEFCO and quality properties write straight
 * into BomModel.Entity.BomDetail, and combo dictionaries are each loaded once per instance. Save
 * pushes the Bom and its routings into the version model and then runs the onSave callback, which
 * Cancel also runs.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.Components;
using System.Threading.Tasks;
using ERP.Core.UserControls.Boms.BomDetails.BomScores;
using System;
using System.Windows.Controls;
using ERP.Core.ViewModels.BomScoreTypes;
using ERP.Core.UserControls.BomProjects.BomTypes;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.AdditionalFields;
using System.Threading;
using System.Windows.Threading;
using System.Windows;
using ERP.Domain.Components;
using ERP.Core.UserControls.ApplicationFunctionalities;
using System.Transactions;
using ERP.Core.ViewModels.PalletTypes;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels.BomProjects
{
    /// <summary>
    /// BomProjectModel must be assigned before BomModel, because the BomModel setter reads
    /// BomProjectModel.Entity.TypeId. The constructor assigns them in that order.
    /// </summary>
    class BomProjectVersionBomViewModel : BaseViewModel
    {
        /// <summary>
        /// Creates a source on the first read after the field is null. Once LoadDetails or Dispose
        /// cancels the source and sets it to null, the next read returns a fresh, uncancelled
        /// source.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {

            get
            {
                if (_cancellationTokenSource == null)
                    _cancellationTokenSource = new CancellationTokenSource();
                return _cancellationTokenSource;
            }
            set
            {
                _cancellationTokenSource = value;
            }
        }

        /// <summary>
        /// Null until CancellationTokenSource is first read, and null again after LoadDetails or
        /// Dispose cancels it.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        private bool _isLoading;

        /// <summary>
        /// LoadDetails sets this to true at its start and back to false at its end. The setter
        /// raises the notification on every assignment, even when the value does not change.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        /// <summary>
        /// Has no null check, so BomModel must be set before a view reads this.
        /// </summary>
        public bool ShouldSwitchWidthLengthKeys
        {
            get
            {
                return (BomModel.ShouldSwitchWidthLengthKeys);
            }
        }

        /// <summary>
        /// Returns true in every case, so anything bound to it is never turned off by this
        /// property.
        /// </summary>
        public bool PrototypeCanBeModified
        {
            get
            {
                return
                    true;
            }
        }

        /// <summary>
        /// True only when the BomModel flag is set and CustomizedCode.IsZaldaren() also returns
        /// true. The second call is skipped when the flag is false.
        /// </summary>
        public bool CustomizedShouldSwitchWidthLengthKeys
        {
            get
            {
                return ShouldSwitchWidthLengthKeys && CustomizedCode.IsZaldaren();
            }
        }

        /// <summary>
        /// Set by the constructor before BomModel. Both the BomModel setter and Save read its
        /// Entity.
        /// </summary>
        public BomProjectModel BomProjectModel { get; set; }

        public UserControl BomTypeContent
        {
            get
            {
                return _bomTypeContent;
            }
            set
            {
                _bomTypeContent = value;
                NotifyPropertyChanged("BomTypeContent");
            }
        }

        /// <summary>
        /// Wraps the BomProjectVersion passed to the constructor. CanSave needs it to be non-null,
        /// and Save writes the Bom and routings into it.
        /// </summary>
        public BomProjectVersionModel BomProjectVersionModel { get; set; }

        private UserControl _bomTypeContent;

        private BomModel _bomModel;

        /// <summary>
        /// Assigning BomModel also replaces BomTypeContent, so a view bound to BomTypeContent swaps
        /// editor controls whenever a different Bom is set.
        /// </summary>
        public BomModel BomModel
        {
            get
            {
                // Both branches yield the field's own value, so the getter returns _bomModel
                // unchanged, null included.
                return ((_bomModel == null) ?
                    null :
                    _bomModel);
            }
            set
            {
                _bomModel = value;

                //Gestisco il tipo di Bom da utilizzare
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Runs in a separate context opened from the selected connection string, not
                    // in DbContext, and that context is disposed at the end of the using block.
                    var prototypeType = dbContext.PrototypeTypes.Where(x => x.Id == BomProjectModel.Entity.TypeId).FirstOrDefault();
                    // A missing prototype type, or one whose BomType is null, falls to 0 and so to
                    // the default case. Example: BomType 2 gives the bag control, while BomType 1,
                    // BomType 0 or no matching row gives the box control.
                    switch (prototypeType?.BomType ?? 0)
                    {
                        case 2:
                            BomTypeContent = new BagBomBomProject();
                            break;
                        default:
                            BomTypeContent = new BoxBomBomProject();
                            break;
                    }
                }


                // The BomTypeContent setter has already raised its own notification. It is raised
                // again here together with BomModel, so bound views refresh after the control
                // swap.
                NotifyPropertyChanged("BomModel");
                NotifyPropertyChanged("BomTypeContent");
            }
        }


        /// <summary>
        /// Reads and writes BomModel.Entity.BomDetail directly, so BomModel, its Entity and its
        /// BomDetail must all be non-null. The value is written only when it differs, but the
        /// notification fires on every set.
        /// </summary>
        public int BoxWidth
        {
            get
            {
                return BomModel.Entity.BomDetail.BoxWidth;
            }
            set
            {
                if (BomModel.Entity.BomDetail.BoxWidth 
                    != value)
                {
                    BomModel.Entity.BomDetail.BoxWidth = value;
                }
                NotifyPropertyChanged("BoxWidth");
            }
        }
        /// <summary>
        /// Works the same way as BoxWidth. Only the stored value is touched; nothing here
        /// recalculates other dimensions.
        /// </summary>
        public int BoxLength
        {
            get
            {
                return BomModel.Entity.BomDetail.BoxLength;
            }
            set
            {
                if (BomModel.Entity.BomDetail.BoxLength 
                    != value)
                {
                    BomModel.Entity.BomDetail.BoxLength = value;
                }
                NotifyPropertyChanged("BoxLength");
            }
        }
        private decimal? _thickness { get; set; }

        /// <summary>
        /// Nullable pass-through to BomDetail.Ect. Assigning null clears the stored value, and the
        /// notification fires on every set.
        /// </summary>
        public decimal? Ect
        {
            get
            {
                return BomModel.Entity.BomDetail.Ect;
            }
            set
            {
                if (BomModel.Entity.BomDetail.Ect != value)
                {
                    BomModel.Entity.BomDetail.Ect = value;
                }
                NotifyPropertyChanged("Ect");
            }
        }

        /// <summary>
        /// The getter is null-safe on BomModel, but the setter is not. Example: setting 12, where
        /// FEFCO box 12 has ProductCategoryId 3, stores 12 and sets ProductCategoryId to 3. Setting
        /// null or 0 stores that value and leaves the category unchanged.
        /// </summary>
        public int? FefcoBoxId
        {
            get
            {
                return BomModel?.Entity.BomDetail.FefcoBoxId;
            }
            set
            {
                BomModel.Entity.BomDetail.FefcoBoxId = value;
                if (!BomModel.Entity.BomDetail.FefcoBoxId.IsNullOrZero())
                {

                    // Queried through DbContext with First, so a non-zero id must match an
                    // existing FefcoBoxes row.
                    var fefcoBox = DbContext.FefcoBoxes.Where(x => x.Id == BomModel.Entity.BomDetail.FefcoBoxId).First();
                    // A box with no category, or with category 0, leaves the BOM's current
                    // category in place.
                    if (!fefcoBox.ProductCategoryId.IsNullOrZero())
                        BomModel.Entity.BomDetail.ProductCategoryId = fefcoBox.ProductCategoryId.Value;
                }

                NotifyPropertyChanged("FefcoBoxId");
            }
        }


        /// <summary>
        /// The setter writes the same value to BomDetail and to BomModel, turning null into 0.
        /// Clearing the selection therefore stores 0 rather than null.
        /// </summary>
        public int? QualityId
        {
            get
            {
                return BomModel?.Entity.BomDetail.RequestQualityId;
            }
            set
            {
                BomModel.Entity.BomDetail.RequestQualityId = value.GetValueOrDefault();
                BomModel.RequestQualityId = value.GetValueOrDefault();
                NotifyPropertyChanged("QualityId");
            }
        }

        /// <summary>
        /// Mirrors QualityId for the production quality: it writes both BomDetail and BomModel, and
        /// null becomes 0.
        /// </summary>
        public int? ProductionQualityId
        {
            get
            {
                return BomModel?.Entity.BomDetail.ProductionQualityId;
            }
            set
            {
                BomModel.Entity.BomDetail.ProductionQualityId = value.GetValueOrDefault();
                BomModel.ProductionQualityId = value.GetValueOrDefault();
                NotifyPropertyChanged("ProductionQualityId");
            }
        }

        /// <summary>
        /// True for the whole of Save, which makes CanSave false and disables SaveCommand while the
        /// awaited steps run.
        /// </summary>
        private bool _isSaving { get; set; }

        /// <summary>
        /// Rebuilt on every read: the non-deleted components that have a BomRouting. It returns a
        /// new list, so adding to it does not change the entity, and it returns null when BomModel
        /// is null. The empty placeholder that ManageBomComponent adds has no routing, so it never
        /// appears here.
        /// </summary>
        public List<BomComponent> BomComponents
        {
            get
            {
                return (BomModel == null) ?
                    null :
                    BomModel.Entity.BomComponents.Where(x => (x.IsDeleted == false && x.BomRouting != null)).ToList();
            }
        }

        /// <summary>
        /// Created by LoadDetails from BomModel and DbContext. OpenScores uses it as the
        /// DataContext of the scores window.
        /// </summary>
        public BomScoreTypesInnerViewModel BomScoreTypesInnerViewModel
        {
            get
            {
                return _bomScoreTypesInnerViewModel;
            }
            set
            {
                _bomScoreTypesInnerViewModel = value;
                NotifyPropertyChanged("BomScoreTypesInnerViewModel");
            }
        }

        BomScoreTypesInnerViewModel _bomScoreTypesInnerViewModel;

        /// <summary>
        /// Dispatcher.CurrentDispatcher is the dispatcher of the calling thread, so the assignment
        /// runs on whichever thread sets the property. Window is copied into the new instance, so
        /// Window must already be set, as the constructor ensures.
        /// </summary>
        public FefcoBoxesSearchListViewModel FefcoBoxesSearchListViewModel
        {
            get { return _fefcoBoxesSearchListViewModel; }
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _fefcoBoxesSearchListViewModel = value;
                    _fefcoBoxesSearchListViewModel.Window = Window;
                    NotifyPropertyChanged("FefcoBoxesSearchListViewModel");
                });
            }
        }

        /// <summary>
        /// Adds a default filter on IsRequestedQuality to the new instance's paginator query, so
        /// this list offers only request qualities.
        /// </summary>
        public QualitiesSearchListViewModel RequestQualitiesSearchListViewModel
        {
            get { return _requestQualitiesSearchListViewModel; }
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _requestQualitiesSearchListViewModel = value;
                    _requestQualitiesSearchListViewModel.Window = Window;
                    _requestQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsRequestedQuality);
                    NotifyPropertyChanged("RequestQualitiesSearchListViewModel");
                });
            }
        }

        /// <summary>
        /// Same as the request list, but the added default filter is IsProductionQuality, so only
        /// production qualities are offered.
        /// </summary>
        public QualitiesSearchListViewModel ProductionQualitiesSearchListViewModel
        {
            get { return _productionQualitiesSearchListViewModel; }
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _productionQualitiesSearchListViewModel = value;
                    _productionQualitiesSearchListViewModel.Window = Window;
                    _productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                    NotifyPropertyChanged("ProductionQualitiesSearchListViewModel");
                });
            }
        }




        /// <summary>
        /// Assigns the instance and passes Window to it, in the same way as the other search-list
        /// setters.
        /// </summary>
        public PalletTypesDynaSearchListViewModel PalletTypesDynaSearchListViewModel
        {
            get
            {
                return _palletTypesDynaSearchListViewModel;
            }
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _palletTypesDynaSearchListViewModel = value;
                    _palletTypesDynaSearchListViewModel.Window = Window;
                    NotifyPropertyChanged("PalletTypesDynaSearchListViewModel");
                });
            }
        }

        private FefcoBoxesSearchListViewModel _fefcoBoxesSearchListViewModel;

        private QualitiesSearchListViewModel _requestQualitiesSearchListViewModel;

        private QualitiesSearchListViewModel _productionQualitiesSearchListViewModel;

        PalletTypesDynaSearchListViewModel _palletTypesDynaSearchListViewModel;




        /// <summary>
        /// Loaded once per instance from the non-deleted combo box items whose ComboBox description
        /// is "MachinesSpeedMeasureUnits", with ComboBox included. Each label is looked up in the
        /// resources by NameResourceKey.
        /// </summary>
        private Dictionary<int, string> _speedMeasureUnitsComboItems;
        public Dictionary<int, string> SpeedMeasureUnitsComboItems
        {
            get
            {
                if (_speedMeasureUnitsComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItem = new ComboBoxItemModel())
                    {
                        var comboBoxItems = comboBoxItem.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "MachinesSpeedMeasureUnits",
                            new List<string> { "ComboBox" });
                        _speedMeasureUnitsComboItems = comboBoxItems.Select(x => new { x.Id, Description = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _speedMeasureUnitsComboItems;
            }
        }

        /// <summary>
        /// Loaded on first read from non-deleted certifications, with labels of the form "Code -
        /// Description". The model is disposed after the query.
        /// </summary>
        private Dictionary<int, string> _certificationComboItems;
        public Dictionary<int, string> CertificationComboItems
        {
            get
            {
                if (_certificationComboItems == null)
                {
                    using (CertificationModel innerModel = new CertificationModel())
                    {
                        var comboBoxItems = innerModel.GetEntities(x => !x.IsDeleted);
                        var comboBoxItemsStrings = comboBoxItems.Select(x => new { x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Description);
                        _certificationComboItems = comboBoxItemsStrings;
                    }
                }
                return _certificationComboItems;
            }
        }

        /// <summary>
        /// Loaded on first read from non-deleted prototype types, using only Description as the
        /// label.
        /// </summary>
        private Dictionary<int, string> _prototypeTypeComboItems;
        public Dictionary<int, string> PrototypeTypeComboItems
        {
            get
            {
                if (_prototypeTypeComboItems == null)
                {
                    using (PrototypeTypeModel innerModel = new PrototypeTypeModel())
                    {
                        var comboBoxItems = innerModel.GetEntities(x => !x.IsDeleted);
                        var comboBoxItemsStrings = comboBoxItems.Select(x => new { x.Id, Description = x.Description }).ToDictionary(x => x.Id, x => x.Description);

                        _prototypeTypeComboItems = comboBoxItemsStrings;
                    }
                }
                return _prototypeTypeComboItems;
            }
        }

        /// <summary>
        /// Loaded on first read from non-deleted declarations, with labels of the form "Code -
        /// Description".
        /// </summary>
        private Dictionary<int, string> _declarationsComboItems;
        public Dictionary<int, string> DeclarationsComboItems
        {
            get
            {
                if (_declarationsComboItems == null)
                {
                    using (DeclarationModel innerModel = new DeclarationModel())
                    {
                        var comboBoxItems = innerModel.GetEntities(x => !x.IsDeleted);
                        var comboBoxItemsStrings = comboBoxItems.Select(x => new { x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Description);
                        _declarationsComboItems = comboBoxItemsStrings;
                    }
                }
                return _declarationsComboItems;
            }
        }

        /// <summary>
        /// Loaded on first read from non-deleted flute definitions. Code is the label, and a null
        /// Code shows as an empty string.
        /// </summary>
        private Dictionary<int, string> _fluteDefinitionsComboItems;
        public Dictionary<int, string> FluteDefinitionsComboItems
        {
            get
            {
                if (_fluteDefinitionsComboItems == null)
                {
                    using (FluteDefinitionModel innerModel = new FluteDefinitionModel())
                    {
                        var comboBoxItems = innerModel.GetEntities(x => !x.IsDeleted);
                        var comboBoxItemsStrings = comboBoxItems.Select(x => new { x.Id, Description = x.Code ?? "" }).ToDictionary(x => x.Id, x => x.Description);
                        _fluteDefinitionsComboItems = comboBoxItemsStrings;
                    }
                }
                return _fluteDefinitionsComboItems;
            }
        }

        /// <summary>
        /// Loaded on first read from non-deleted paper types, labelled by Code, with null shown as
        /// an empty string.
        /// </summary>
        private Dictionary<int, string> _paperTypesComboItems;
        public Dictionary<int, string> PaperTypesComboItems
        {
            get
            {
                if (_paperTypesComboItems == null)
                {
                    using (PaperTypeModel innerModel = new PaperTypeModel())
                    {
                        var comboBoxItems = innerModel.GetEntities(x => !x.IsDeleted);
                        var comboBoxItemsStrings = comboBoxItems.Select(x => new { x.Id, Description = x.Code ?? "" }).ToDictionary(x => x.Id, x => x.Description);
                        _paperTypesComboItems = comboBoxItemsStrings;
                    }
                }
                return _paperTypesComboItems;
            }
        }

        /// <summary>
        /// Built in memory with no database query: four fixed keys mapped to localized labels. No
        /// key 3 is present.
        /// </summary>
        private Dictionary<int, string> _printModesComboItems;
        public Dictionary<int, string> PrintModesComboItems
        {
            get
            {
                if (_printModesComboItems == null)
                {
                    _printModesComboItems = new Dictionary<int, string>();
                    _printModesComboItems.Add(2, Resources.ComboBoxes_MachinePrintingModes_Items_Flexo);
                    _printModesComboItems.Add(1, Resources.ComboBoxes_MachinePrintingModes_Items_Offset);
                    _printModesComboItems.Add(4, Resources.ComboBoxes_MachinePrintingModes_Items_Digital);
                    _printModesComboItems.Add(5, Resources.ComboBoxes_MachinePrintingModes_Items_Serigrafica);
                }
                return _printModesComboItems;
            }
        }

        /// <summary>
        /// Loaded on first read from non-deleted machines, labelled by Code, with null shown as an
        /// empty string.
        /// </summary>
        private Dictionary<int, string> _machinesComboItems;
        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    using (MachineModel innerModel = new MachineModel())
                    {
                        var comboBoxItems = innerModel.GetEntities(x => !x.IsDeleted);
                        var comboBoxItemsStrings = comboBoxItems.Select(x => new { x.Id, Description = x.Code ?? "" }).ToDictionary(x => x.Id, x => x.Description);
                        _machinesComboItems = comboBoxItemsStrings;
                    }
                }
                return _machinesComboItems;
            }
        }

        /// <summary>
        /// Loaded on first read from non-deleted finishings, with labels of the form "Code -
        /// Description".
        /// </summary>
        private Dictionary<int, string> _finishingComboItems;
        public Dictionary<int, string> FinishingComboItems
        {
            get
            {
                if (_finishingComboItems == null)
                {
                    using (FinishingModel innerModel = new FinishingModel())
                    {
                        var comboBoxItems = innerModel.GetEntities(x => !x.IsDeleted);
                        var comboBoxItemsStrings = comboBoxItems.Select(x => new { x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Description);
                        _finishingComboItems = comboBoxItemsStrings;
                    }
                }
                return _finishingComboItems;
            }
        }

        /// <summary>
        /// Loaded once from the combo box items under "BoxSizePrintingModes", with ComboBox
        /// included, and labelled through the resources.
        /// </summary>
        private Dictionary<int, string> _boxSizePrintingComboItems;
        public Dictionary<int, string> BoxSizePrintingComboItems
        {
            get
            {
                if (_boxSizePrintingComboItems == null)
                {
                    using (ComboBoxItemModel innerModel = new ComboBoxItemModel())
                    {
                        var comboBoxItems = innerModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "BoxSizePrintingModes", 
                            new List<string>() { "ComboBox" });
                        var comboBoxItemsStrings = comboBoxItems.Select(x => new { x.Id, Description = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Description);
                        _boxSizePrintingComboItems = comboBoxItemsStrings;
                    }
                }
                return _boxSizePrintingComboItems;
            }
        }

        /// <summary>
        /// Loaded once from the combo box items under "PrototypeSampleStatus". Unlike the two other
        /// combo-box-item lists, no include list is passed.
        /// </summary>
        private Dictionary<int, string> _prototypeSampleStatusComboItems;
        public Dictionary<int, string> PrototypeSampleStatusComboItems
        {
            get
            {
                if (_prototypeSampleStatusComboItems == null)
                {
                    using (ComboBoxItemModel innerModel = new ComboBoxItemModel())
                    {
                        var comboBoxItems = innerModel.GetEntities(x => !x.IsDeleted 
                            && x.ComboBox.Description == "PrototypeSampleStatus");
                        var comboBoxItemsStrings = comboBoxItems.Select(x => new { x.Id, Description = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Description);
                        _prototypeSampleStatusComboItems = comboBoxItemsStrings;
                    }
                }
                return _prototypeSampleStatusComboItems;
            }
        }

        /// <summary>
        /// Loaded on first read from non-deleted wrapping types, with labels of the form "Code -
        /// Description".
        /// </summary>
        private Dictionary<int, string> _wrappingTypesComboItems;
        public Dictionary<int, string> WrappingTypesComboItems
        {
            get
            {
                if (_wrappingTypesComboItems == null)
                {
                    using (WrappingTypeModel innerModel = new WrappingTypeModel())
                    {
                        var comboBoxItems = innerModel.GetEntities(x => !x.IsDeleted);
                        var comboBoxItemsStrings = comboBoxItems.Select(x => new { x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Description);
                        _wrappingTypesComboItems = comboBoxItemsStrings;
                    }
                }
                return _wrappingTypesComboItems;
            }
        }

        /// <summary>
        /// Loaded on first read from non-deleted strapping types, with labels of the form "Code -
        /// Description".
        /// </summary>
        private Dictionary<int, string> _strappingTypesComboItems;
        public Dictionary<int, string> StrappingTypesComboItems
        {
            get
            {
                if (_strappingTypesComboItems == null)
                {
                    using (StrappingTypeModel innerModel = new StrappingTypeModel())
                    {
                        var comboBoxItems = innerModel.GetEntities(x => !x.IsDeleted);
                        var comboBoxItemsStrings = comboBoxItems.Select(x => new { x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Description);
                        _strappingTypesComboItems = comboBoxItemsStrings;
                    }
                }
                return _strappingTypesComboItems;
            }
        }
        /// <summary>
        /// Loaded on first read from non-deleted CONAI codifications, with labels of the form "Code
        /// - Description".
        /// </summary>
        private Dictionary<int, string> _conaiCodificationComboItems;
        public Dictionary<int, string> ConaiCodificationComboItems
        {
            get
            {
                if (_conaiCodificationComboItems == null)
                {
                    using (ConaiCodificationModel innerModel = new ConaiCodificationModel())
                    {
                        var comboBoxItems = innerModel.GetEntities(x => !x.IsDeleted);
                        var comboBoxItemsStrings = comboBoxItems.Select(x => new { x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Description);
                        _conaiCodificationComboItems = comboBoxItemsStrings;
                    }
                }
                return _conaiCodificationComboItems;
            }
        }




        private DelegateCommand _manageBomComponentCommand;
        /// <summary>
        /// The parameter is cast to BomComponent. A null parameter adds a new component and a
        /// non-null one removes that component.
        /// </summary>
        public DelegateCommand ManageBomComponentCommand
        {
            get
            {
                if (_manageBomComponentCommand == null)
                {
                    _manageBomComponentCommand = new DelegateCommand((param) =>
                    {
                        ManageBomComponent((BomComponent)param);
                    });
                }
                return _manageBomComponentCommand;
            }
        }


        private DelegateCommand _saveCommand;
        /// <summary>
        /// Calls Save without awaiting the returned task. CanSave is the can-execute check, so the
        /// command is disabled while a save is running.
        /// </summary>
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new DelegateCommand((param) =>
                    {
                        Save();
                    }, (param) =>
                    {
                        return CanSave();
                    });
                }
                return _saveCommand;
            }
        }

        private DelegateCommand _cancelCommand;
        /// <summary>
        /// Runs Cancel, which invokes the same callback as Save but writes nothing into the version
        /// model.
        /// </summary>
        public DelegateCommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new DelegateCommand((param) =>
                    {

                        Cancel();
                    });
                }
                return _cancelCommand;
            }
        }

        private DelegateCommand _openScoresCommand;
        /// <summary>
        /// CanOpenScores always returns true, so this command is always enabled.
        /// </summary>
        public DelegateCommand OpenScoresCommand
        {
            get
            {
                if (_openScoresCommand == null)
                {
                    _openScoresCommand = new DelegateCommand((param) =>
                    {
                        OpenScores();
                    }, (param) =>
                    {
                        return CanOpenScores();
                    });
                }
                return _openScoresCommand;
            }
        }

        private DelegateCommand _convertToBomCommand;
        public DelegateCommand ConvertToBomCommand
        {
            get
            {
                return _convertToBomCommand;
            }
        }

        private AdditionalFieldsViewModel<BomProjectVersion, BomProjectVersionModel> _additionalFieldsViewModel;
        /// <summary>
        /// Built on first read for the version's fields. If any non-deleted field definition
        /// targets the "Bom" entity, a second view model is built for BomModel and its fields are
        /// appended, so one list shows both sets. It is assigned through the property so the
        /// notification fires.
        /// </summary>
        public AdditionalFieldsViewModel<BomProjectVersion, BomProjectVersionModel> AdditionalFieldsViewModel
        {
            get
            {
                if (_additionalFieldsViewModel == null)
                {
                    AdditionalFieldsViewModel = new AdditionalFieldsViewModel<BomProjectVersion, BomProjectVersionModel>(DbContext.AdditionalFieldDefinitions, DbContext.AdditionalFields, BomProjectVersionModel);
                    if (DbContext.AdditionalFieldDefinitions.Any(x => !x.IsDeleted && x.Table.EntityName == "Bom"))
                    {
                        var myBomModel = new AdditionalFieldsViewModel<Bom, BomModel>(DbContext.AdditionalFieldDefinitions, DbContext.AdditionalFields, BomModel);
                        foreach (var item in myBomModel.AdditionalFields)
                        {
                            AdditionalFieldsViewModel.AdditionalFields.Add(item);
                        }
                    }
                }
                return _additionalFieldsViewModel;
            }
            set
            {
                _additionalFieldsViewModel = value;
                NotifyPropertyChanged("AdditionalFieldsViewModel");
            }
        }
        /// <summary>
        /// Keeps the body of Dispose from running more than once.
        /// </summary>
        bool disposedValue;


        /// <summary>
        /// Deleted components are not counted when the new Sequence is computed. Example: with
        /// three live components, the new routing gets Sequence 3. With none at all, the
        /// placeholder is added first and counted, so the routed component gets Sequence 1.
        /// </summary>
        private void ManageBomComponent(BomComponent bomComponent)
        {
            //Creo un nuovo Bom se non ne ho trovati
            if (bomComponent == null && !BomModel.Entity.BomComponents.Any())
            {
                BomModel.Entity.BomComponents.Add(new BomComponent());
            }

            //Creo nuovi inserimenti
            if (bomComponent == null)
            {
                var bomComponentsCount = BomModel.Entity.BomComponents.Where(x => !x.IsDeleted).Count();
                // The default insert mode comes from application settings. NumberIn and NumberOut
                // both start at 1.
                var defaultInsertModeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingInsertModes:Normal");
                BomModel.Entity.BomComponents.Add(new BomComponent
                {
                    BomRouting = new BomRouting
                    {
                        NumberIn = 1,
                        NumberOut = 1,
                        Sequence = bomComponentsCount,
                        InsertModeId = defaultInsertModeId
                    },
                });
            }

            if (bomComponent != null)
            {
                // A component that DbContext tracks is also removed from the context's set, so the
                // context deletes it or stops tracking it. An untracked component is only taken
                // out of the collection.
                if (DbContext.Entry(bomComponent).State != System.Data.Entity.EntityState.Detached)
                    DbContext.BomComponents.Remove(bomComponent);
                BomModel.Entity.BomComponents.Remove(bomComponent);
            }
            //Faccio sempre una notify, anche nel remove in caso di errori
            NotifyPropertyChanged("BomComponents");
        }

        /// <summary>
        /// Not None only between the moment LoadDetails takes a token and the moment it finishes.
        /// LoadDetails and Dispose use it to decide whether to cancel the current source.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        /// <summary>
        /// If an earlier call is still in progress, its source is cancelled, disposed and set to
        /// null, and the property getter then supplies a new one. The method marks loading, waits
        /// 200 ms, builds the scores view model, looks up the destination, and creates the search
        /// lists on a worker thread. Finally it clears the token and, when a main window exists,
        /// refreshes BomComponents and clears IsLoading.
        /// </summary>
        public async Task LoadDetails()
        {

            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                CancellationTokenSource = null;
            }
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoading = true;
            });

            await Task.Delay(200);
            _currentCancellationToken = CancellationTokenSource.Token;

            //Pre-carico i dati
            BomScoreTypesInnerViewModel = new BomScoreTypesInnerViewModel(BomModel, DbContext);
            CustomerDestination destination = null;
            // Queried only when BomDetail exists and its DestinationId is neither null nor zero.
            // First expects a matching CustomersDestinations row.
            if (!(BomModel.Entity.BomDetail?.DestinationId).IsNullOrZero())
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    destination = dbContext.CustomersDestinations.Where(x => x.DestinationId == BomModel.Entity.BomDetail.DestinationId.Value).First();
                }
            }

            // Called before the search lists are built, and those lists read the quality ids from
            // BomDetail.
            BomModel._initQualityProperties();

            // The setters run on a thread-pool thread. Their Dispatcher.CurrentDispatcher.Invoke
            // calls therefore use that thread's own dispatcher, not the UI thread's.
            await Task.Run(() =>
            {
                // A null FefcoBoxId, request quality or PalletTypeId is passed as 0.
                FefcoBoxesSearchListViewModel = new FefcoBoxesSearchListViewModel(BomModel.Entity.BomDetail.FefcoBoxId.GetValueOrDefault());
                RequestQualitiesSearchListViewModel = new QualitiesSearchListViewModel(BomModel.Entity.BomDetail.RequestQualityId.GetValueOrDefault(), Window);
                ProductionQualitiesSearchListViewModel = new QualitiesSearchListViewModel(BomModel.Entity.BomDetail.ProductionQualityId, Window);
                PalletTypesDynaSearchListViewModel = new PalletTypesDynaSearchListViewModel(BomModel.PalletTypeId.GetValueOrDefault(), Window);
            });

            // Resetting the token means a later LoadDetails or Dispose will not cancel this
            // source.
            _currentCancellationToken = CancellationToken.None;

            // When no main window exists, this step is skipped, so IsLoading stays true and
            // BomComponents is not re-notified.
            if (System.Windows.Application.Current.MainWindow != null)
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    NotifyPropertyChanged("BomComponents");
                    IsLoading = false;
                });
            }
        }

        /// <summary>
        /// False while a save is in progress, or when no version model exists.
        /// </summary>
        public bool CanSave()
        {
            return
                !_isSaving
                && BomProjectVersionModel != null;
        }

        /// <summary>
        /// The order matters: SetBom, then SetBomRoutings on the same DbContext, then attaching a
        /// new version, then the callback. _isSaving is cleared only after the callback completes,
        /// so an exception from any awaited step leaves it set and CanSave stays false.
        /// </summary>
        public async Task<bool> Save()
        {
            _isSaving = true;
            await BomProjectVersionModel.SetBom(BomModel.Entity, BomProjectModel.Entity, DbContext);
            await BomProjectVersionModel.SetBomRoutings(BomModel.Entity, DbContext);

            if (IsNew)
            {
                // Only new versions are added, because an existing version is already in the
                // project's collection.
                BomProjectModel.Entity.BomProjectVersions.Add(BomProjectVersionModel.Entity);
            }

            await _onSave_Action.Invoke();

            _isSaving = false;
            return true;
        }

        private bool CanOpenScores()
        {
            return true;
        }

        /// <summary>
        /// Opens a modal 800×800 child window that shows BomScores, bound to the view model built
        /// by LoadDetails. When the dialog closes, BomModel raises change notifications for both
        /// score strings so views show the edited scores.
        /// </summary>
        private void OpenScores()
        {
            Child childWindow = new Child(new BomScores { DataContext = BomScoreTypesInnerViewModel });
            childWindow.SetStaticDimensions(800, 800);

            childWindow.ShowMaxRestoreButton = false;
            childWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            childWindow.WindowState = System.Windows.WindowState.Normal;

            WindowsManager.OpenWindowDialog(childWindow, Window, Resources.Boms_TabControls_Paper_Scores_Label, () =>
            {
                BomModel.NotifyPropertyChanged("VerticalScoresString");
                BomModel.NotifyPropertyChanged("HorizontalScoresString");
            });
        }

        /// <summary>
        /// Supplied by the constructor and awaited by both Save and Cancel.
        /// </summary>
        private Func<Task> _onSave_Action;

        /// <summary>
        /// Fixed in the constructor. It decides whether Save adds the version entity to the
        /// project.
        /// </summary>
        bool IsNew;

        public async Task Cancel()
        {
            await _onSave_Action.Invoke();
        }

        /// <summary>
        /// Window, the callback, DbContext, BomProjectModel and the version model are all set
        /// before BomModel, because the BomModel setter and the search-list setters depend on them.
        /// An existing version loads its Bom by BomId when that id is neither null nor zero;
        /// otherwise its Bom navigation property is wrapped.
        /// </summary>
        public BomProjectVersionBomViewModel(ErpDatabaseContainer dbContext, BomProjectModel bomProject, BomProjectVersion bomProjectVersion, bool isNew, Func<Task> onSave
            , Core.UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow window) : base(true)
        {
            Window = window;
            _onSave_Action = onSave;
            this.DbContext = dbContext;
            this.BomProjectModel = bomProject;
            this.BomProjectVersionModel = new BomProjectVersionModel(bomProjectVersion);

            this.IsNew = isNew;
            if (isNew)
            {
                //Se è un nuovo progetto bom inizializzo un nuovo bom
                Bom bom;
                //In automatico si cerca di ereditare..
                if (bomProjectVersion.FatherBomProjectVersionId != null)
                {
                    // The father must already be in the project's loaded versions, since First
                    // expects a match. A father with a null BomId passes 0 to the BomModel loader.
                    var projectVersionFather = bomProject.Entity.BomProjectVersions.First(x => x.Id == bomProjectVersion.FatherBomProjectVersionId);
                    bom = new BomModel(projectVersionFather.BomId.GetValueOrDefault(), DbContext, BomModel.DefaultEditIncludes).Duplicate(DbContext);

                }
                else
                {
                    bom = new Bom();
                }
                // Joins the project code, a dot, the version and the revision with no separator
                // between the last two. Example: code P100, Version 2 and Revision 1 give
                // "P100.21".
                bom.Code = $"{bomProject.Entity.Code}.{bomProjectVersion.Version}{bomProjectVersion.Revision}";

                // Set only on new versions. An existing version keeps its stored status.
                bomProjectVersion.ValidationStatus = 2;


                // The Bom is attached to the version's navigation property before BomModel is set,
                // so Save works with the same entity.
                bomProjectVersion.Bom = bom;
                this.BomModel = new BomModel(bom);

            }
            else
            {
                if (!bomProjectVersion.BomId.IsNullOrZero())
                    this.BomModel = new BomModel((int)bomProjectVersion.BomId, DbContext, BomModel.DefaultEditIncludes);
                else
                    this.BomModel = new BomModel(bomProjectVersion.Bom);

            }

            // Not awaited. The constructor returns at LoadDetails' first await, so the search
            // lists and the scores view model stay null until the load completes.
            LoadDetails();

        }
        /// <summary>
        /// base.Dispose runs first, then the guarded body runs once. It cancels a load still in
        /// progress and disposes the additional-fields view model. The command fields are only set
        /// to null, so their getters would build new commands if read again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_currentCancellationToken != CancellationToken.None)
                    {
                        CancellationTokenSource.Cancel();
                        CancellationTokenSource.Dispose();
                        CancellationTokenSource = null;
                    }
                    if (_manageBomComponentCommand != null)
                    {
                        _manageBomComponentCommand = null;
                    }
                    if (_saveCommand != null)
                    {
                        _saveCommand = null;
                    }
                    if (_cancelCommand != null)
                    {
                        _cancelCommand = null;
                    }
                    if (_openScoresCommand != null)
                    {
                        _openScoresCommand = null;
                    }
                    if (_additionalFieldsViewModel != null)
                    {
                        _additionalFieldsViewModel.Dispose();
                        _additionalFieldsViewModel = null;
                    }
                }
                disposedValue = true;
            }
        }
    }
}
