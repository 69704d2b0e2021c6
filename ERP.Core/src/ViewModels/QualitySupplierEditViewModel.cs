/*
 * Edits an existing quality-supplier row in place, either as a child of an inner editable list or
 * opened by id. It exposes the same lazy helpers as the add form: supplier search, a
 * specifications list and a plant lookup filtered by supplier. The entity already belongs to the
 * parent's collection and context, so saving only refreshes the source list. Delete removes the
 * entity through the shared DbContext and drops it from FatherCollection. When no inner source
 * list is set, the specifications list uses this view model's own DbContext instead.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class QualitySupplierEditViewModel : BaseEditViewModel<QualitySupplierModel, QualitySupplier>
    {
        private ViewModels.QualitySupplierSpecifications.QualitySupplierSpecificationsInnerEditableListViewModel _qualitySupplierSpecificationsInnerEditableListViewModel;
        public ViewModels.QualitySupplierSpecifications.QualitySupplierSpecificationsInnerEditableListViewModel QualitySupplierSpecificationsInnerEditableListViewModel
        {
            get
            {
                if (_qualitySupplierSpecificationsInnerEditableListViewModel == null)
                {
                    // With no inner source, the ?? picks this view model's DbContext, so the row
                    // and its specifications still share one context when the form is opened by
                    // id.
                    _qualitySupplierSpecificationsInnerEditableListViewModel = new QualitySupplierSpecifications.QualitySupplierSpecificationsInnerEditableListViewModel(Model.Entity.QualitySupplierSpecifications, SourceInnerEditableListViewModel?.DbContext ?? DbContext);
                }
                return _qualitySupplierSpecificationsInnerEditableListViewModel;
            }
        }
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Model.Entity.SupplierId, Window);
                    
                }
                return _suppliersSearchListViewModel;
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
                        // The inner x is the SupplierPlant link; a plant is listed only when it
                        // and its link to the current SupplierId are both not deleted.
                        var items = model.GetEntities(x => !x.IsDeleted && x.SupplierPlants.Any(x => !x.IsDeleted && x.SupplierId == SupplierId));
                        // The query runs inside the using block, before PlantModel is disposed.
                        // Each entry maps the plant Id to Code and Name1 joined by " - ".
                        _plantsComboItems = items.Select(x => new { x.Id, Name = x.Code + " - " + x.Name1 }).ToDictionary(x => x.Id, x => x.Name);
                    }
                }
                return _plantsComboItems;
            }
        }
        public int SupplierId
        {
            get { return Model.Entity.SupplierId; }
            set
            {
                Model.Entity.SupplierId = value;
                NotifyPropertyChanged(nameof(SupplierId));
                // Dropping the cache and then raising the PlantsComboItems notice makes the bound
                // getter reload the plants for the new supplier.
                _plantsComboItems = null;
                NotifyPropertyChanged(nameof(PlantsComboItems));
            }
        }
        #region Constructors
        public QualitySupplierEditViewModel(IEditableListViewModel<QualitySupplierModel, QualitySupplier> editableListViewModel, QualitySupplierModel model) :
            base(editableListViewModel, model)
        { }
        public QualitySupplierEditViewModel(BaseInnerEditableListViewModel<QualitySupplierModel, QualitySupplier> editableListViewModel, int id) : 
            base(editableListViewModel, id)
        {
            // Loads the row by id through DbContext with QualitySupplierSpecifications included,
            // so the specifications list is filled from that same load.
            Model = new QualitySupplierModel(id, DbContext, new List<string>() { nameof(QualitySupplier.QualitySupplierSpecifications) });
        }

        public QualitySupplierEditViewModel(BaseInnerEditableListViewModel<QualitySupplierModel, QualitySupplier> innerEditableListViewModel, QualitySupplierModel model) :
            base(innerEditableListViewModel, model)
        {
            InitializeViewModel(); 
        }
        #endregion

        #region Methods
        public override async Task<bool> SaveAsync()
        {
            // No entity is added because the row is already in the source collection; only
            // ModelsList is refreshed. The null-conditional lets this run when there is no source
            // list. The result is always true.
            SourceInnerEditableListViewModel?.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            return true;
        }
        public override async Task CancelAsync() { }
        public override void Delete()
        {
            // Remove detaches a row still in the Added state, so an unsaved row is not inserted
            // on save; a stored row is marked for deletion.
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != EntityState.Detached)
            {
                SourceInnerEditableListViewModel.DbContext.QualitySuppliers.Remove(Model.Entity);
            }
            // Removal from FatherCollection and the ModelsList notice happen whatever the entry
            // state, so a detached row still leaves the bound list.
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
        }

        #region IDisposable
        #region IDisposable Support
        private bool disposedValue;
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The disposedValue flag lets the child view models be disposed only once, after
            // base.Dispose has run. The nulled fields mean a later getter read builds new ones.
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
