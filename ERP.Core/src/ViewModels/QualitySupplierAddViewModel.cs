/*
 * Adds a new quality-supplier row to a parent's in-memory collection from an editing form. It
 * supplies the form with three lazily built helpers: a supplier search list, an inner editable
 * list of the row's specifications, and a plant lookup filtered by the chosen supplier. Setting
 * SupplierId clears the plant lookup and raises change notices, so the next read queries it again.
 * Saving makes no database call here; it only puts the entity into the source list's
 * FatherCollection and refreshes ModelsList.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class QualitySupplierAddViewModel : BaseAddViewModel<QualitySupplierModel, QualitySupplier>
    {
        private ViewModels.QualitySupplierSpecifications.QualitySupplierSpecificationsInnerEditableListViewModel _qualitySupplierSpecificationsInnerEditableListViewModel;
        public ViewModels.QualitySupplierSpecifications.QualitySupplierSpecificationsInnerEditableListViewModel QualitySupplierSpecificationsInnerEditableListViewModel
        {
            get
            {
                if (_qualitySupplierSpecificationsInnerEditableListViewModel == null)
                {
                    // The child list works on the entity's own QualitySupplierSpecifications
                    // collection and on the source list's DbContext, so specification edits are
                    // tracked in the same context as the parent row.
                    _qualitySupplierSpecificationsInnerEditableListViewModel = new QualitySupplierSpecifications.QualitySupplierSpecificationsInnerEditableListViewModel(Model.Entity.QualitySupplierSpecifications, SourceInnerEditableListViewModel.DbContext);
                }
                return _qualitySupplierSpecificationsInnerEditableListViewModel;
            }
        }
        private Dictionary<int, string> _plantsComboItems;
        public Dictionary<int, string> PlantsComboItems
        {
            get
            {
                if (_plantsComboItems == null)
                {
                    using (var model = new PlantModel())
                    {
                        // The inner x is the SupplierPlant link, so a plant qualifies only when it
                        // is not deleted and has a non-deleted link to the current SupplierId.
                        var items = model.GetEntities(x => !x.IsDeleted && x.SupplierPlants.Any(x => !x.IsDeleted && x.SupplierId == SupplierId));
                        // The projection and ToDictionary run inside the using block, so the query
                        // executes before PlantModel is disposed. A plant with Code P01 and Name1
                        // Main gets the text P01 - Main under its Id.
                        _plantsComboItems = items.Select(x => new { x.Id, Name = x.Code + " - " + x.Name1 }).ToDictionary(x => x.Id, x => x.Name);
                    }
                }
                return _plantsComboItems;
            }
        }
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    // The search list is built from the SupplierId at first access; later
                    // SupplierId changes are not passed to it.
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Model.Entity.SupplierId, Window);
                }
                return _suppliersSearchListViewModel;
            }
        }
        public int SupplierId
        {
            get { return Model.Entity.SupplierId; }
            set
            {
                Model.Entity.SupplierId = value;
                NotifyPropertyChanged(nameof(SupplierId));
                // The cache is cleared before the PlantsComboItems notice so that the bound getter
                // queries plants again for the new supplier. Both notices are raised even when the
                // value is unchanged.
                _plantsComboItems = null;
                NotifyPropertyChanged(nameof(PlantsComboItems));
            }
        }
        #region Constructors
        public QualitySupplierAddViewModel(IEditableListViewModel<QualitySupplierModel, QualitySupplier> editableListViewModel, QualitySupplierModel entityModel) :
            base(editableListViewModel, entityModel)
        { }

        public QualitySupplierAddViewModel(BaseInnerEditableListViewModel<QualitySupplierModel, QualitySupplier> innerEditableListViewModel, QualitySupplierModel entityModel) :
            base(innerEditableListViewModel, entityModel)
        { }
        #endregion

        #region Methods
        public override async Task CancelAsync() { }

        public override async Task<bool> SaveAsync()
        {
            // The Contains check stops a second save of the same form from adding the entity
            // twice.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            return true;
        }

        #region IDisposable
        #region IDisposable Support
        private bool disposedValue;
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // base.Dispose runs first. The disposedValue flag makes a repeated call skip child
            // disposal, and the nulled fields mean a later getter read builds fresh children.
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_suppliersSearchListViewModel != null)
                    {
                        _suppliersSearchListViewModel.Dispose();
                        _suppliersSearchListViewModel = null;
                    }
                    if (_qualitySupplierSpecificationsInnerEditableListViewModel != null)
                    {
                        _qualitySupplierSpecificationsInnerEditableListViewModel.Dispose();
                        _qualitySupplierSpecificationsInnerEditableListViewModel = null;
                    }
                }
                disposedValue = true;
            }
        }
        #endregion
        #endregion

        #endregion
    }
}
