/*
 * Edits the multi-BOM of one BOM project version as a list of final-product components, each with
 * its own BOM editor. The constructor builds a new multi-BOM, copying the father version's
 * components when there are any, or loads an existing one. It then starts LoadDetails, which turns
 * components into rows in BomComponents. Selecting a row builds or reuses that row's editor and
 * exposes its view as BomTypeContent. Add and Delete change the MultiBom entity and the row list
 * together, and Save writes each row's BOM, links the multi-BOM to the version and awaits the
 * onSave callback.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.BomProjects
{
    class BomProjectVersionMultiBomEditViewModel : BaseViewModel
    {
        /// <summary>
        /// Created lazily by the property. LoadDetails and Dispose cancel, dispose and null it, so
        /// the next access makes a fresh source.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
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
        /// Holds the token of a load in progress, or None when no load runs. LoadDetails and
        /// Dispose check it to decide whether there is a source to cancel.
        /// </summary>
        CancellationToken _currentCancellationToken = CancellationToken.None;
        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }
        /// <summary>
        /// When true, Save adds the version entity to the project's versions if it is not already
        /// there.
        /// </summary>
        public bool IsNew { get; set; }
        /// <summary>
        /// The same callback is awaited after a successful Save and by Cancel.
        /// </summary>
        private Func<Task> _onSave;
        /// <summary>
        /// Makes CanSave false while a save runs. It is cleared in Save's finally block.
        /// </summary>
        private bool _isSaving;

        public ERP.Core.Models.BomProjectModel BomProjectModel { get; set; }
        public ERP.Core.Models.BomProjectVersionModel BomProjectVersionModel { get; set; }
        public Database.MultiBom MultiBom { get; set; }

        private ObservableCollection<BomProjectMultiBomComponentLevel> _bomComponents;
        public ObservableCollection<BomProjectMultiBomComponentLevel> BomComponents
        {
            get
            {
                if (_bomComponents == null)
                    _bomComponents = new ObservableCollection<BomProjectMultiBomComponentLevel>();
                return _bomComponents;
            }
            set
            {
                _bomComponents = value;
                NotifyPropertyChanged(nameof(BomComponents));
            }
        }

        private BomProjectMultiBomComponentLevel _selectedBomComponent;
        /// <summary>
        /// A non-null row gets its editor view built or reused, and null clears the content. The
        /// delete command's can-execute is refreshed because it falls back to the selection.
        /// </summary>
        public BomProjectMultiBomComponentLevel SelectedBomComponent
        {
            get => _selectedBomComponent;
            set
            {
                _selectedBomComponent = value;
                if (_selectedBomComponent != null)
                    BomTypeContent = _getOrBuildEditView(_selectedBomComponent);
                else
                    BomTypeContent = null;
                DeleteBomComponentCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged("SelectedBomComponent");
            }
        }

        private UserControl _bomTypeContent;
        public UserControl BomTypeContent
        {
            get => _bomTypeContent;
            set
            {
                _bomTypeContent = value;
                NotifyPropertyChanged("BomTypeContent");
            }
        }

        DelegateCommand _addBomComponentCommand;
        public DelegateCommand AddBomComponentCommand
        {
            get
            {
                if (_addBomComponentCommand == null)
                {
                    _addBomComponentCommand = new DelegateCommand(param =>
                    {
                        AddBomComponent(param);
                    });
                }
                return _addBomComponentCommand;
            }
        }
        /// <summary>
        /// The code index starts at the count of non-deleted components plus one and rises until no
        /// non-deleted component's BOM uses that code. Example: rows .01 and .03 remain after .02
        /// was deleted, so the count gives 3; .03 is taken, and the new BOM gets .04.
        /// </summary>
        public void AddBomComponent(object param)
        {
            var index = MultiBom.MultiBomComponents.Where(x => !x.IsDeleted).Count() + 1;
            while (MultiBom.MultiBomComponents.Any(x => !x.IsDeleted && x.Bom != null && x.Bom.Code == _buildComponentBomCode(index)))
                index++;
            var bom = new Database.Bom()
            {
                Code = _buildComponentBomCode(index),
            };
            // JobNumber is one above the highest of all components, deleted ones included, or 1
            // when there are none.
            var multiBomComponent = new Database.MultiBomComponent
            {
                Ratio = 1,
                Type = Database.MultiBomComponentType.FinalProduct,
                JobNumber = MultiBom.MultiBomComponents.Select(x => x.JobNumber).DefaultIfEmpty(0).Max() + 1,
                ShouldProduce = true,
                Bom = bom
            };
            // The component goes into the entity collection first, then is wrapped as a row and
            // selected, which builds its editor view.
            MultiBom.MultiBomComponents.Add(multiBomComponent);
            var componentLevel = _buildLevel(multiBomComponent, bom);
            BomComponents.Add(componentLevel);
            SelectedBomComponent = componentLevel;
        }

        DelegateCommand _deleteBomComponentCommand;
        public DelegateCommand DeleteBomComponentCommand
        {
            get
            {
                // The parameter is cast to a row. When it is not one, both can-execute and execute
                // fall back to the current selection.
                if (_deleteBomComponentCommand == null)
                    _deleteBomComponentCommand = new DelegateCommand(param => DeleteBomComponent(param as BomProjectMultiBomComponentLevel), param => CanDeleteBomComponent(param as BomProjectMultiBomComponentLevel));
                return _deleteBomComponentCommand;
            }
        }


        public bool CanDeleteBomComponent(BomProjectMultiBomComponentLevel level) => level != null || SelectedBomComponent != null;


        /// <summary>
        /// Deletion is soft: the entity is flagged IsDeleted and stays in MultiBomComponents, while
        /// its row leaves the list. If the selected row is deleted, selection moves to the first
        /// remaining row, or to null when none remain.
        /// </summary>
        public void DeleteBomComponent(BomProjectMultiBomComponentLevel level)
        {
            level = level ?? SelectedBomComponent;
            if (level == null)
                return;
            level.Model.Entity.IsDeleted = true;
            BomComponents.Remove(level);
            if (SelectedBomComponent == level)
                SelectedBomComponent = BomComponents.FirstOrDefault();
        }


        DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                    _saveCommand = new DelegateCommand(async param => await Save(), param => CanSave());
                return _saveCommand;
            }
        }

        public bool CanSave() => _isSaving == false && BomProjectVersionModel != null && MultiBom != null;

        /// <summary>
        /// For each row in list order, a BomProjectVersionModel over the row's carrier writes the
        /// row's BOM against the project entity, then its routings, and the component entity is
        /// pointed at that BOM. The multi-BOM then takes the project's customer and is attached to
        /// the version. If any step throws, the flags are still cleared in finally and the
        /// exception propagates without returning true.
        /// </summary>
        public async Task<bool> Save()
        {
            _isSaving = true;
            IsLoading = true;
            try
            {
                // A copy of the rows is iterated, so a change to BomComponents during the awaits
                // cannot break the enumeration.
                foreach (var bomProjectMultiBomComponentLevel in BomComponents.ToList())
                {
                    var componentVersionModel = new Models.BomProjectVersionModel(bomProjectMultiBomComponentLevel.BomProjectVersionCarrier);
                    await componentVersionModel.SetBom(bomProjectMultiBomComponentLevel.Bom, BomProjectModel.Entity, DbContext);
                    await componentVersionModel.SetBomRoutings(bomProjectMultiBomComponentLevel.Bom, DbContext);
                    bomProjectMultiBomComponentLevel.Model.Entity.Bom = bomProjectMultiBomComponentLevel.Bom;
                }
                MultiBom.CustomerId = BomProjectModel.Entity.CustomerId;
                BomProjectVersionModel.Entity.MultiBom = MultiBom;
                if (IsNew && BomProjectModel.Entity.BomProjectVersions.Contains(BomProjectVersionModel.Entity) == false)
                    BomProjectModel.Entity.BomProjectVersions.Add(BomProjectVersionModel.Entity);
                await _refreshComponents();
                return true;
            }
            finally
            {
                _isSaving = false;
                IsLoading = false;
            }
        }


        DelegateCommand _cancelCommand;
        public DelegateCommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                    _cancelCommand = new DelegateCommand(async param => await Cancel());
                return _cancelCommand;
            }
        }

        /// <summary>
        /// Reverts nothing here. It only awaits the callback given as onSave, the same one a
        /// successful Save ends with.
        /// </summary>
        public async Task Cancel()
        {
            await _onSave();
        }


        /// <summary>
        /// If an earlier load set a token and has not finished, its source is cancelled, disposed
        /// and cleared. Rows are rebuilt from non-deleted final-product components ordered by
        /// JobNumber. A component with no loaded Bom but a non-zero BomId gets it from the database
        /// with BomModel's default edit includes, and one with neither gets an empty Bom. The first
        /// row, if any, is then selected.
        /// </summary>
        public async Task LoadDetails()
        {
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
            IsLoading = true;
            try
            {
                await Task.Delay(200); //in modo che il _cancellationToken vennga reinizializzato su caricamenti inerenziali
                _currentCancellationToken = CancellationTokenSource.Token;
                BomComponents.Clear();

                foreach (var multiBomComponent in MultiBom.MultiBomComponents.Where(x => !x.IsDeleted && x.Type == Database.MultiBomComponentType.FinalProduct).OrderBy(x => x.JobNumber).ToList())
                {
                    var bom = multiBomComponent.Bom;
                    if (bom == null && MathExtensions.IsNullOrZero(multiBomComponent.BomId) == false)
                    {
                        IQueryable<Database.Bom> boms = DbContext.Boms;
                        foreach (var include in Models.BomModel.DefaultEditIncludes) boms = boms.Include(include);
                        bom = boms.Where(x => x.Id == multiBomComponent.BomId).FirstOrDefault();
                    }
                    BomComponents.Add(_buildLevel(multiBomComponent, bom ?? new Database.Bom()));
                }
                _currentCancellationToken = CancellationToken.None;
                NotifyPropertyChanged("BomComponents");
                SelectedBomComponent = BomComponents.FirstOrDefault();
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Include paths used by the constructor when loading an existing multi-BOM. A new list is
        /// built on each read.
        /// </summary>
        public List<string> DefaultIncludes => new List<string>()
                                {
                                    "Product.ProductCustomerReferences",
                                    "MultiBomComponents.Bom.BomDetail.ProductionQuality",
                                    "Customer"
                                };
        /// <summary>
        /// Project code, a dot, then version and revision run together. For code P100, version 2
        /// and revision B this gives P100.2B.
        /// </summary>
        private string _buildMultiBomCode() => $"{BomProjectModel.Entity.Code}.{BomProjectVersionModel.Entity.Version}{BomProjectVersionModel.Entity.Revision}";
        /// <summary>
        /// Returns the stored product with code DynaPrototype when one exists. Otherwise it builds
        /// a new product in memory, flagged deleted, taking its group and measure units from the
        /// first product group whose material's product type has the queried name. First throws if
        /// no such group exists.
        /// </summary>
        private Database.Product _getPrototypeProduct()
        {
            var product = DbContext.Products.Where(x => x.Code == "DynaPrototype").FirstOrDefault();
            if (product != null)
                return product;
            var productGroup = DbContext.ProductGroups.Where(x => x.Material.ProductTypeIdComboBoxItem.Name == "Prodotto Finito").First();

            return new Database.Product()
            {
                ProductGroupId = productGroup.Id,
                Code = "DynaPrototype",
                ExternalCode = "DynaPrototype",
                Description1 = "DynaPrototype",
                MainMeasureUnitId = productGroup.MainMeasureUnitId,
                AlternativeMeasureUnitId = productGroup.AlternativeMeasureUnitId,
                IsDeleted = true
            };
        }


        /// <summary>
        /// Code and Description are derived from Bom and raise nothing themselves, so both are
        /// raised for every row before the onSave callback runs.
        /// </summary>
        private async Task _refreshComponents()
        {
            foreach (var component in BomComponents)
            {
                component.NotifyPropertyChanged(nameof(component.Code));
                component.NotifyPropertyChanged(nameof(component.Description));
            }
            await _onSave();
        }

        /// <summary>
        /// Builds a multi-BOM from the multi-BOM code, the project's customer, the session user or
        /// 0, the first non-deleted default BOM status id or 0, and the prototype product. It
        /// returns early unless the version's father is in the project, has a MultiBomId and that
        /// multi-BOM is found. In that case the new multi-BOM takes the father's status and copies
        /// its non-deleted final-product components in JobNumber order.
        /// </summary>
        private Database.MultiBom _buildNewMultiBom(Models.BomProjectModel bomProject, Database.BomProjectVersion bomProjectVersion)
        {
            var multiBom = new Database.MultiBom()
            {
                Code = _buildMultiBomCode(),
                CustomerId = bomProject.Entity.CustomerId,
                UserId = SessionHandler.CurrentSession?.UserId ?? 0,
                BomStatusId = DbContext.BomStatus.Where(x => x.IsDefault && x.IsDeleted == false).Select(x => x.Id).FirstOrDefault(),
                Product = _getPrototypeProduct()
            };
            var fatherBomProjectVersion = bomProjectVersion.FatherBomProjectVersionId.IsNullOrZero() ? null : bomProject.Entity.BomProjectVersions.Where(x => x.Id == bomProjectVersion.FatherBomProjectVersionId).FirstOrDefault();
            if (fatherBomProjectVersion == null || fatherBomProjectVersion.MultiBomId.IsNullOrZero())
                return multiBom;
            // Read without tracking, so the father's components serve only as a source for the
            // copies.
            var fatherMultiBom = DbContext.MultiBoms.Include(nameof(Database.MultiBom.MultiBomComponents)).AsNoTracking().Where(x => x.Id == fatherBomProjectVersion.MultiBomId.Value).FirstOrDefault();
            if (fatherMultiBom == null)
                return multiBom;
            multiBom.BomStatusId = fatherMultiBom.BomStatusId;
            using (var bom = new BomModel())
                foreach (var multiBomComponent in fatherMultiBom.MultiBomComponents.Where(x => !x.IsDeleted && x.Type == Database.MultiBomComponentType.FinalProduct).OrderBy(x => x.JobNumber).ToList())
                {
                    // A component with a BOM id gets a duplicate of that BOM made by BomModel, and
                    // one without gets an empty BOM. Copies are renumbered by position: the first
                    // becomes .01 and the second .02, whatever the father's codes were. Ratio,
                    // type, job number and ShouldProduce are copied as they are.
                    var componentBom = MathExtensions.IsNullOrZero(multiBomComponent.BomId) ? new ERP.Database.Bom() : bom.Duplicate(multiBomComponent.BomId, DbContext);
                    componentBom.Code = _buildComponentBomCode(multiBom.MultiBomComponents.Count + 1);
                    multiBom.MultiBomComponents.Add(new Database.MultiBomComponent()
                    {
                        Ratio = multiBomComponent.Ratio,
                        Type = multiBomComponent.Type,
                        JobNumber = multiBomComponent.JobNumber,
                        ShouldProduce = multiBomComponent.ShouldProduce,
                        Bom = componentBom
                    });
                }
            return multiBom;
        }


        /// <summary>
        /// The index is padded to two digits: project P100, version 2, revision B and index 3 give
        /// P100.2B.03. Indexes of 100 and up print all their digits.
        /// </summary>
        private string _buildComponentBomCode(int index) => $"{BomProjectModel.Entity.Code}.{BomProjectVersionModel.Entity.Version}{BomProjectVersionModel.Entity.Revision}.{index:00}";








        /// <summary>
        /// Each row gets a new BomProjectVersion carrying the project id, the edited version's
        /// number, revision and validation status, and the row's BOM. BomId stays null for a BOM
        /// whose Id is null or zero.
        /// </summary>
        private BomProjectMultiBomComponentLevel _buildLevel(Database.MultiBomComponent multiBomComponent, Database.Bom bom) => new BomProjectMultiBomComponentLevel
        {
            Model = new Models.MultiBomComponentModel(multiBomComponent),
            Bom = bom,
            BomProjectVersionCarrier = new Database.BomProjectVersion()
            {
                BomProjectId = BomProjectModel.Entity.Id,
                Version = BomProjectVersionModel.Entity.Version,
                Revision = BomProjectVersionModel.Entity.Revision,
                ValidationStatus = BomProjectVersionModel.Entity.ValidationStatus,
                BomId = MathExtensions.IsNullOrZero(bom.Id) ? (int?)null : bom.Id,
                Bom = bom
            }
        };



        /// <summary>
        /// The editor view model is built once per row and stored on it, so selecting the row again
        /// reuses its state. The view's DataContext is set back to that row's editor each time the
        /// view is returned.
        /// </summary>
        private UserControl _getOrBuildEditView(BomProjectMultiBomComponentLevel level)
        {
            if (level.BomEditViewModel == null)
                level.BomEditViewModel = new BomProjectVersionBomViewModel(DbContext, BomProjectModel, level.BomProjectVersionCarrier, false, _onComponentSave, Window);
            var view = level.BomEditViewModel.BomTypeContent;
            if (view != null) view.DataContext = level.BomEditViewModel;
            return view;
        }

        /// <summary>
        /// Callback handed to each row's editor. It completes at once and does no work here.
        /// </summary>
        private async Task _onComponentSave()
        {
            await Task.CompletedTask;
        }


        /// <summary>
        /// No multi-BOM id and no attached multi-BOM builds a new one, sets the version's
        /// ValidationStatus to 2 and attaches it. A multi-BOM id loads it with DefaultIncludes.
        /// Otherwise the attached multi-BOM is used. LoadDetails is started but not awaited, so
        /// rows may still be loading when the constructor returns.
        /// </summary>
        public BomProjectVersionMultiBomEditViewModel(Database.ErpDatabaseContainer dbContext, ERP.Core.Models.BomProjectModel bomProject, Database.BomProjectVersion bomProjectVersion, bool isNew, Func<Task> onSave, UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow window) : base(true)
        {
            Window = window;
            _onSave = onSave;
            DbContext = dbContext;
            BomProjectModel = bomProject;
            BomProjectVersionModel = new Models.BomProjectVersionModel(bomProjectVersion);
            IsNew = isNew;
            if (bomProjectVersion.MultiBomId.IsNullOrZero() && bomProjectVersion.MultiBom == null)
            {
                MultiBom = _buildNewMultiBom(bomProject, bomProjectVersion);
                bomProjectVersion.ValidationStatus = 2;
                bomProjectVersion.MultiBom = MultiBom;
            }
            else
            if (!bomProjectVersion.MultiBomId.IsNullOrZero())
            {
                IQueryable<Database.MultiBom> multiBoms = DbContext.MultiBoms;
                foreach (var include in DefaultIncludes) multiBoms = multiBoms.Include(include);
                MultiBom = multiBoms.Where(x => x.Id == bomProjectVersion.MultiBomId.Value).FirstOrDefault();
            }
            else
                MultiBom = bomProjectVersion.MultiBom;
            LoadDetails();
        }


        #region IDisposable
        bool disposedValue;
        /// <summary>
        /// Runs the base dispose first, then its own steps only once. These cancel and dispose the
        /// token source if a load is running, and drop the cached commands so their getters would
        /// build new ones.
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
                        _cancellationTokenSource = null;
                    }
                    if (_addBomComponentCommand != null)
                        _addBomComponentCommand = null;
                    if (_deleteBomComponentCommand != null)
                        _deleteBomComponentCommand = null;
                    if (_saveCommand != null)
                        _saveCommand = null;
                    if (_cancelCommand != null)
                        _cancelCommand = null;
                }

                disposedValue = true;
            }
        }
        #endregion


    }
}
