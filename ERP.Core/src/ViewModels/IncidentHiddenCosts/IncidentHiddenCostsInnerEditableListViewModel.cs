/*
 * Keeps the hidden cost rows of one incident editable in a list. It holds three things in step:
 * the entity collection passed in as the father collection, the database context, and an
 * observable collection of item view models. The item collection is built lazily from the base
 * ModelsList on first read. After that, only Add and Delete here change it. Adding and deleting
 * are both allowed only when the user-employee flag given at construction is true.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Linq;
using System.Collections.ObjectModel;
using ERP.Core.Interfaces;
using ERP.Core.Helpers;


namespace ERP.Core.ViewModels.IncidentHiddenCosts
{
    public class IncidentHiddenCostsInnerEditableListViewModel : BaseInnerEditableListViewModel<IncidentHiddenCostModel, IncidentHiddenCost>
    {
        private IncidentModel _IncidentModel;
        public IncidentModel IncidentModel
        {
            get
            {
                return this._IncidentModel;
            }

            set
            {
                this._IncidentModel = value;
                this.NotifyPropertyChanged(nameof(IncidentModel));
            }
        }

        /// <summary>
        /// Built once. ModelsList is read only at that moment, so later changes to ModelsList do
        /// not appear in this collection.
        /// </summary>
        private ObservableCollection<IncidentHiddenCostsCollectionItemViewModel> _IncidentHiddenCostsCollectionItemViewModels;
        public ObservableCollection<IncidentHiddenCostsCollectionItemViewModel> IncidentHiddenCostsCollectionItemViewModels
        { 
            get
            {
                if (this._IncidentHiddenCostsCollectionItemViewModels == null)
                {
                    this._IncidentHiddenCostsCollectionItemViewModels = new ObservableCollection<IncidentHiddenCostsCollectionItemViewModel>(
                        this.ModelsList.Select(x => new IncidentHiddenCostsCollectionItemViewModel(x, this.Window, this.DbContext, this))
                    );
                }

                return this._IncidentHiddenCostsCollectionItemViewModels;
            }
        }

        public bool IsUserEmployee { get; set; }


        #region CONSTRUCTOR
        public IncidentHiddenCostsInnerEditableListViewModel(IncidentModel incidentModel, ObservableCollection<IncidentHiddenCost> fatherCollection, ErpDatabaseContainer dbContext, bool isUserEmployee) : base(fatherCollection, dbContext)
        {
            this.IncidentModel = incidentModel;
            this.IsUserEmployee = isUserEmployee;
        }
        #endregion


        public override bool CanAdd(object param)
        {
            return this.IsUserEmployee;
        }

        public override void Add(object param)
        {
            // IncidentModel must be set before Add runs, because the new entity takes its
            // IncidentId from IncidentModel.Entity.Id.
            IncidentHiddenCost incidentHiddenCost = new IncidentHiddenCost()
            {
                IncidentId = this.IncidentModel.Entity.Id
            };
            // The new entity goes into the father collection first. A model and an item view model
            // then wrap that same entity, so the visible list shows the row that was added.
            this.FatherCollection.Add(incidentHiddenCost);
            IncidentHiddenCostModel incidentHiddenCostModel = new IncidentHiddenCostModel(incidentHiddenCost);
             this.IncidentHiddenCostsCollectionItemViewModels.Add(new IncidentHiddenCostsCollectionItemViewModel(incidentHiddenCostModel, this.Window, this.DbContext, this));
            this.NotifyPropertyChanged(nameof(IncidentHiddenCostsCollectionItemViewModels));
        }

        public override bool CanDelete(IncidentHiddenCostModel param)
        {
            return this.IsUserEmployee;
        }
        public override void Delete(IncidentHiddenCostModel model)
        {
            // The entity always leaves the father collection. It is also removed from the
            // context's set only when the context tracks it, since an untracked entity reports
            // Detached.
            this.FatherCollection.Remove(model.Entity);
            if (this.DbContext.Entry(model.Entity).State != System.Data.Entity.EntityState.Detached)
                this.DbContext.IncidentHiddenCosts.Remove(model.Entity);
            // First throws if no item view model wraps this exact model instance, so the model
            // passed in must come from this list.
            this.IncidentHiddenCostsCollectionItemViewModels.Remove(this.IncidentHiddenCostsCollectionItemViewModels.First(x => x.Model == model));
            this.NotifyPropertyChanged(nameof(ModelsList));
        }

        public override void Edit(IncidentHiddenCostModel model)
        {
           
        }
        /// <summary>
        /// Wraps the entity in a new model each time, without looking up a model that may already
        /// exist for it.
        /// </summary>
        public override IncidentHiddenCostModel ModelBuilder(IncidentHiddenCost entity)
        {
            return new IncidentHiddenCostModel(entity);
        }
    }
}
