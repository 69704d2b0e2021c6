/*
 * Backs the edit screen for one subcontractor work record. The constructor loads the entity, with
 * its machines, supplier, passive charges and both product categories, through the view model's
 * DbContext, and the properties lazily build child view models bound to that entity. Supplier and
 * plant selection are linked: changing SupplierId clears the plant and the cached plant list, and
 * SupplierPlantId maps between a SuppliersPlants row id and the PlantId stored on the entity,
 * opening a short-lived database context on each read or write. SaveAsync persists through the
 * model and refreshes the source list, while CancelAsync closes the dialog and reloads an existing
 * entity to discard edits.
 */
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels.PassiveCharges;
using ERP.Core.ViewModels.ProductCategories;
using ERP.Core.ViewModels.SubcontractorWorkMachines;
using ERP.Database;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using ERP.Domain.Utilities.MathExtensions;
using Humanizer;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Class that represents a SubcontractorWork EditViewModel
    /// </summary>
    public class SubcontractorWorkEditViewModel : BaseEditViewModel<SubcontractorWorkModel, SubcontractorWork>
    {
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private ProductCategoriesDynaSearchListViewModel _purchaseProductCategoriesDynaSearchListViewModel;
        private ProductCategoriesDynaSearchListViewModel _salesProductCategoriesDynaSearchListViewModel;
        private Dictionary<int, string> _plantsComboItems;
        private SubcontractorWorkMachinesInnerEditableListViewModel _subcontractorWorkMachinesInnerEditableListViewModel;
        private PassiveChargesInnerEditableListViewModel _passiveChargesInnerEditableListViewModel;
        /// <summary>
        /// Guards Dispose so the child view models are disposed once even if Dispose is called
        /// again.
        /// </summary>
        private bool disposedValue;

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    // Created on first read with the entity's supplier at that moment, 0 when
                    // none; later SupplierId changes do not replace this instance.
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Model.Entity.SupplierId ?? 0, Window);
                }

                return _suppliersSearchListViewModel;
            }
            // Lets a caller swap in another instance; the lazy getter then returns it instead of
            // building one.
            set => _suppliersSearchListViewModel = value;
        }

        public ProductCategoriesDynaSearchListViewModel PurchaseProductCategoriesDynaSearchListViewModel
        {
            get
            {
                if (_purchaseProductCategoriesDynaSearchListViewModel == null)
                {
                    // Built once with the purchase category id, 0 when unset; there is no setter,
                    // so this instance lives until disposal.
                    _purchaseProductCategoriesDynaSearchListViewModel = new ProductCategoriesDynaSearchListViewModel(Model.Entity.PurchaseProductCategoryId ?? 0, Window);
                }

                return _purchaseProductCategoriesDynaSearchListViewModel;
            }
        }

        public ProductCategoriesDynaSearchListViewModel SalesProductCategoriesDynaSearchListViewModel
        {
            get
            {
                if (_salesProductCategoriesDynaSearchListViewModel == null)
                {
                    // Same pattern as the purchase list, but seeded with the sales category id.
                    _salesProductCategoriesDynaSearchListViewModel = new ProductCategoriesDynaSearchListViewModel(Model.Entity.SalesProductCategoryId ?? 0, Window);
                }

                return _salesProductCategoriesDynaSearchListViewModel;
            }
        }

        public int? SupplierId
        {
            get => Model.Entity.SupplierId;
            set
            {
                if (Model.Entity.SupplierId != value)
                {
                    // A plant chosen for the previous supplier does not belong to the new one.
                    Model.Entity.PlantId = null;
                }
                Model.Entity.SupplierId = value;
                // The SupplierPlantId getter now reads the new SupplierId and a plant that may
                // have just become null, so the bound control must re-read it.
                NotifyPropertyChanged(nameof(SupplierPlantId));
                // Clearing the cache makes the next read of PlantsComboItems rebuild the list
                // filtered by the new supplier.
                _plantsComboItems = null;
                NotifyPropertyChanged(nameof(PlantsComboItems));
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        public int? SupplierPlantId
        {
            get
            {
                // A null or 0 PlantId means no plant is selected, and the method returns without
                // touching the database.
                if (Model.Entity.PlantId.IsNullOrZero())
                {
                    return null;
                }

                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // Returns the id of the SuppliersPlants link row, not the plant id; First
                    // needs an undeleted link for the current supplier and plant to exist.
                    return dbContext.SuppliersPlants
                                    .AsNoTracking()
                                    .Where(x => x.SupplierId == SupplierId 
                                                && x.PlantId == Model.Entity.PlantId 
                                                && !x.IsDeleted)
                                    .First()
                                    .Id;
                }
            }
            set
            {
                // A non-null, nonzero value is taken as a SuppliersPlants row id. For example,
                // value 12 loads link row 12 and stores that row's PlantId on the entity.
                if (!(value).IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        Model.Entity.PlantId = dbContext.SuppliersPlants
                                                        .AsNoTracking()
                                                        .Where(x => x.Id == value)
                                                        .First()
                                                        .PlantId;
                    }              
                }
                else
                {
                    // Null or 0 clears the plant on the entity.
                    Model.Entity.PlantId = null;
                }

                NotifyPropertyChanged(nameof(SupplierPlantId));
            }
        }

        public Dictionary<int, string> PlantsComboItems
        {
            get
            {
                // The cached list is reused until the SupplierId setter, this property's setter or
                // Dispose replaces it.
                if (_plantsComboItems != null) return _plantsComboItems;

                using (var plantModel = new PlantModel())
                {
                    // With a supplier set, only undeleted plants that have an undeleted link to
                    // that supplier are listed. Otherwise every undeleted plant is listed.
                    if (!Model.Entity.SupplierId.IsNullOrZero())
                    {
                        // Names the SupplierPlants navigation that the filter below walks; it is
                        // passed to GetEntities with the predicate.
                        var filterProperties = new List<string>() { nameof(Plant.SupplierPlants) };
                        // Entries are keyed by plant Id, and each label is built as Code, a dash,
                        // then Name1.
                        _plantsComboItems = plantModel.GetEntities(x => !x.IsDeleted && x.SupplierPlants.Any(supplierPlant => !supplierPlant.IsDeleted && supplierPlant.SupplierId == Model.Entity.SupplierId), filterProperties)
                                                            .Select(x => new { x.Id, Entity = $"{x.Code} - {x.Name1}" })
                                                            .ToDictionary(x => x.Id, x => x.Entity);
                        return _plantsComboItems;
                    }


                    _plantsComboItems = plantModel.GetEntities(x => !x.IsDeleted)
                                                            .Select(x => new { x.Id, Entity = $"{x.Code} - {x.Name1}" })
                                                            .ToDictionary(x => x.Id, x => x.Entity);
                    return _plantsComboItems;
                }
            }
            set
            {
                _plantsComboItems = value;
                NotifyPropertyChanged(nameof(PlantsComboItems));
            }
        }

        public  SubcontractorWorkMachinesInnerEditableListViewModel SubcontractorWorkMachinesInnerEditableListViewModel
        {
            get
            {
                if (_subcontractorWorkMachinesInnerEditableListViewModel == null)
                {
                    // Built on first read over the entity's loaded machines collection and the
                    // same DbContext that SaveAsync passes to Model.Save.
                    _subcontractorWorkMachinesInnerEditableListViewModel = new SubcontractorWorkMachinesInnerEditableListViewModel(Model.Entity.SubcontractorWorkMachines, DbContext);
                }

                return _subcontractorWorkMachinesInnerEditableListViewModel;
            }
        }

        public PassiveChargesInnerEditableListViewModel PassiveChargesInnerEditableListViewModel
        {
            get
            {
                if (_passiveChargesInnerEditableListViewModel == null)
                {
                    // Same as the machines list, but over the entity's loaded PassiveCharges
                    // collection.
                    _passiveChargesInnerEditableListViewModel = new PassiveChargesInnerEditableListViewModel(Model.Entity.PassiveCharges, DbContext);
                }

                return _passiveChargesInnerEditableListViewModel;
            }
        }

        /// <param name="editableListViewModel">EditableListViewModel instance</param>
        /// <param name="subcontractorWorkId">SubcontractorWork Identifier</param>
        public SubcontractorWorkEditViewModel(IEditableListViewModel<SubcontractorWorkModel, SubcontractorWork> editableListViewModel,
                                                                            int subcontractorWorkId) : base(editableListViewModel, subcontractorWorkId)
        {
            // These navigations are loaded up front so the lazy child view models and the category
            // and supplier searches find their related data on the entity.
            Model = new SubcontractorWorkModel(subcontractorWorkId, DbContext, new List<string>() { nameof(SubcontractorWork.SubcontractorWorkMachines),
                                                                                                    nameof(SubcontractorWork.Supplier),
                                                                                                    nameof(SubcontractorWork.PassiveCharges),
                                                                                                    nameof(SubcontractorWork.PurchaseProductCategory),
                                                                                                    nameof(SubcontractorWork.SalesProductCategory) });
            InitializeViewModel();
        }

        /// <summary>
        /// Method that save the current SubcontractorWorkModel Entity
        /// </summary>
        /// <returns></returns>
        public override async Task<bool> SaveAsync()
        {
            // Only a null result counts as failure. Any non-null result is treated as saved.
            var isSaved = Model.Save(DbContext);

            if (isSaved != null)
            {
                // Re-runs the owning list's filter so it shows the saved values.
                SourceEditableListViewModel.Filter();
                // The message is queued through the window's dispatcher so it is posted on that
                // window's UI thread.
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }

            Window.Dispatcher.Invoke(() =>
            {
                // An empty string is passed with the key alongside the error-message key.
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });

            return false;
        }

        /// <summary>
        /// Method that cancel the update of the current SubcontractorWorkModel Entity
        /// </summary>
        /// <returns></returns>
        public override async Task CancelAsync()
        {
            // The dialog is closed first, on the application's UI thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });

            // A new entity has no stored row to reload. For an existing one, ReloadAsync
            // overwrites the in-memory edits with the stored values, so the DbContext does not
            // keep them.
            if (!Model.Entity.IsNew)
            {
                await DbContext.Entry(Model.Entity).ReloadAsync();
            }

            return;
        }

        protected override void Dispose(bool disposing)
        {
            // The base class is disposed before this class's own resources.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // These calls go through the lazy getters, so a search list that was never
                    // opened is created here only to be disposed.
                    SuppliersSearchListViewModel.Dispose();
                    SalesProductCategoriesDynaSearchListViewModel.Dispose();
                    PurchaseProductCategoriesDynaSearchListViewModel.Dispose();
                    // Drops the cached plant list so a later read would rebuild it.
                    _plantsComboItems = null;
                }

                disposedValue = true;
            }
        }
    }
}
