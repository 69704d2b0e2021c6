/*
 * Backs the form for creating a subcontractor work record. It lazily builds the supplier search,
 * the purchase and sales category pickers, the plant combo and two inner lists for the work's
 * machines and passive charges, all tied to the same entity. Choosing a supplier clears the plant
 * and drops the plant cache, so the next read of PlantsComboItems narrows to that supplier's
 * plants. SupplierPlantId maps between the entity's PlantId and a supplier-plant link row,
 * querying a short-lived context on each access. SaveAsync passes the entity to the model's save
 * with the view model's DbContext and reports the outcome on the window's UI thread.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class SubcontractorWorkAddViewModel : BaseAddViewModel<SubcontractorWorkModel, SubcontractorWork>
    {
        #region Attributes
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private ProductCategories.ProductCategoriesDynaSearchListViewModel _purchaseProductCategoriesDynaSearchListViewModel;
        private ProductCategories.ProductCategoriesDynaSearchListViewModel _salesProductCategoriesDynaSearchListViewModel;
        private Dictionary<int, string> _plantsComboItems;
        private SubcontractorWorkMachines.SubcontractorWorkMachinesInnerEditableListViewModel _subcontractorWorkMachinesInnerEditableListViewModel;
        private PassiveCharges.PassiveChargesInnerEditableListViewModel _passiveChargesInnerEditableListViewModel;
        #endregion

        #region Destructors
        #region IDisposable Support
        /// <summary>
        /// Set after the first disposal so that a second Dispose call does not dispose the child
        /// view models again.
        /// </summary>
        private bool disposedValue = false; // Para detectar llamadas redundantes
        #endregion
        #endregion

        #region Properties
        /// <summary>
        /// Created on first read with the owning window. The setter can replace it, and Dispose
        /// disposes whichever instance is held at that time.
        /// </summary>
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }

                return _suppliersSearchListViewModel;
            }
            set => _suppliersSearchListViewModel = value;
        }
        /// <summary>
        /// Built once from the entity's current purchase category id, which is passed as 0 when
        /// none is set. Later changes to that id do not rebuild the picker.
        /// </summary>
        public ProductCategories.ProductCategoriesDynaSearchListViewModel PurchaseProductCategoriesDynaSearchListViewModel
        {
            get
            {
                if (_purchaseProductCategoriesDynaSearchListViewModel == null)
                {
                    _purchaseProductCategoriesDynaSearchListViewModel = new ProductCategories.ProductCategoriesDynaSearchListViewModel(Model.Entity.PurchaseProductCategoryId.GetValueOrDefault(), Window);
                }

                return _purchaseProductCategoriesDynaSearchListViewModel;
            }
        }
        /// <summary>
        /// Same pattern as the purchase picker, seeded from the entity's sales category id.
        /// </summary>
        public ProductCategories.ProductCategoriesDynaSearchListViewModel SalesProductCategoriesDynaSearchListViewModel
        {
            get
            {
                if (_salesProductCategoriesDynaSearchListViewModel == null)
                {
                    _salesProductCategoriesDynaSearchListViewModel = new ProductCategories.ProductCategoriesDynaSearchListViewModel(Model.Entity.SalesProductCategoryId.GetValueOrDefault(), Window);
                }

                return _salesProductCategoriesDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// Maps plant id to "Code - Name1" text; for example, code P01 and name North give "P01 -
        /// North". Built on first read and kept until SupplierId is set or the view model is
        /// disposed.
        /// </summary>
        public Dictionary<int, string> PlantsComboItems
        {
            get
            {
                if (_plantsComboItems == null)
                {
                    using (PlantModel plantModel = new PlantModel())
                    {
                        // With a supplier chosen, only non-deleted plants that have a non-deleted
                        // link to that supplier are listed. With a null or zero supplier, every
                        // non-deleted plant is listed.
                        if (!Model.Entity.SupplierId.IsNullOrZero())
                        {
                            _plantsComboItems = plantModel.GetEntities(x => !x.IsDeleted && x.SupplierPlants.Any(f => !f.IsDeleted && f.SupplierId == Model.Entity.SupplierId), new List<String>() { "SupplierPlants" }).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Name1 }).ToDictionary(x => x.Key, x => x.Value);
                            // Returning early skips the unfiltered query below.
                            return _plantsComboItems;
                        }

                        _plantsComboItems = plantModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Name1 }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _plantsComboItems;
            }
        }
        /// <summary>
        /// Changing the supplier clears the plant and the plant list cache and notifies the view, so the combo
        /// narrows to the new supplier's plants.
        /// </summary>
        public int? SupplierId { get => Model.Entity.SupplierId; set
            {
                if (Model.Entity.SupplierId != value)
                {
                    // A plant chosen for the previous supplier does not belong to the new one.
                    Model.Entity.PlantId = null;
                }
                Model.Entity.SupplierId = value;
                // SupplierPlantId is derived from PlantId, which may just have been cleared. These
                // notifications run on every set, even when the value is unchanged.
                NotifyPropertyChanged("SupplierPlantId");
                // Dropping the cache makes the combo's next read rebuild the list for the new
                // supplier.
                _plantsComboItems = null;
                NotifyPropertyChanged("PlantsComboItems");
                NotifyPropertyChanged("SupplierId");
            }
        }
        /// <summary>
        /// Returns the Id of the non-deleted SuppliersPlants row linking the current supplier to
        /// the entity's plant, or null when no plant is set. A fresh context with AsNoTracking
        /// keeps these lookups out of the view model's DbContext.
        /// </summary>
        public int? SupplierPlantId { get
            {
                if (Model.Entity.PlantId.IsNullOrZero())
                {
                    return null;
                }

                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // First requires such a link row to exist and throws when there is none.
                    return dbContext.SuppliersPlants.Where(x => x.SupplierId == SupplierId && x.PlantId == Model.Entity.PlantId && !x.IsDeleted).AsNoTracking().First().Id;
                }
            }
            set
            {
                // Reverse mapping: the PlantId of the chosen link row is stored on the entity, and
                // a null or zero value clears the plant.
                if (!value.IsNullOrZero())
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // As in the getter, First throws when no row has this Id.
                        Model.Entity.PlantId = dbContext.SuppliersPlants.Where(x => x.Id == value).AsNoTracking().First().PlantId;
                    }
                }
                else
                {
                    Model.Entity.PlantId = null;
                }

                NotifyPropertyChanged("SupplierPlantId");
            }
        }
        public SubcontractorWorkMachines.SubcontractorWorkMachinesInnerEditableListViewModel SubcontractorWorkMachinesInnerEditableListViewModel
        {
            get
            {
                if (_subcontractorWorkMachinesInnerEditableListViewModel == null)
                {
                    // Works on the entity's own machine collection and shares this view model's
                    // DbContext, so edits made in the inner list act on the same tracked entity.
                    _subcontractorWorkMachinesInnerEditableListViewModel = new SubcontractorWorkMachines.SubcontractorWorkMachinesInnerEditableListViewModel(Model.Entity.SubcontractorWorkMachines, DbContext);
                }
                return _subcontractorWorkMachinesInnerEditableListViewModel;
            }
        }
        
        public PassiveCharges.PassiveChargesInnerEditableListViewModel PassiveChargesInnerEditableListViewModel
        {
            get
            {
                if (_passiveChargesInnerEditableListViewModel == null)
                {
                    // Same pattern for the entity's passive charges collection.
                    _passiveChargesInnerEditableListViewModel = new PassiveCharges.PassiveChargesInnerEditableListViewModel(Model.Entity.PassiveCharges, DbContext, null, false);
                }
                return _passiveChargesInnerEditableListViewModel;
            }
        }

        #endregion

        #region Constructors
        public SubcontractorWorkAddViewModel(Interfaces.ViewModels.Lists.IEditableListViewModel<SubcontractorWorkModel, SubcontractorWork> editableListViewModel, SubcontractorWorkModel entityModel) : base(editableListViewModel, entityModel)
        {
        }
        #endregion

        #region Methods
        public override async Task CancelAsync()
        {
        }

        /// <summary>
        /// A null result from Model.Save counts as a failure. The returned bool tells the caller
        /// whether the save succeeded, and Dispatcher.Invoke moves each message onto the window's
        /// UI thread.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            var item = Model.Save(DbContext);
            if (item != null)
            {
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }
            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });

            return false;
        }

        #region IDisposable Support
        protected override void Dispose(bool disposing)
        {
            // Base disposal runs on every call, before the disposedValue guard.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    SuppliersSearchListViewModel.Dispose();
                    SalesProductCategoriesDynaSearchListViewModel.Dispose();
                    PurchaseProductCategoriesDynaSearchListViewModel.Dispose();
                    _plantsComboItems = null;
                }
                disposedValue = true;
            }
        }
        #endregion
        #endregion
    }

}
