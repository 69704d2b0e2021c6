/*
 * Backs the form that edits a transport cost extension inside its parent transport cost's inner
 * list. Edits go directly onto the tracked entity. As a result, SaveAsync only refreshes the list
 * and CancelAsync reloads a stored entity to drop the edits. Delete detaches the entity from the
 * father collection and, when it is stored, also removes it through the context. The city choices
 * leave out cities taken by the parent's other extensions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.TransportCosts;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
    public class TransportCostExtensionEditViewModel : BaseEditViewModel<TransportCostExtensionModel, TransportCostExtension>
    {
        #region Properties

        /// <summary>
        /// Recomputed on every read from the parent's province. A city is excluded only when this
        /// entity already has a city and the extension uses a different one, so this entity's own
        /// city stays selectable. While CityId is null or zero, nothing is excluded and every city
        /// of the province is offered. A CityId with no matching city adds null, which matches no
        /// city.
        /// </summary>
        public List<City> UnusedCities
        {
            get
            {
                List<City> allCities = DbContext.Cities.Where(x => x.ProvinceId == this.TransportCostModel.Entity.ProvinceId).ToList();
                List<City> alreadyDeliveringCities = new List<City>();

                foreach (TransportCostExtension ext in this.TransportCostModel.Entity.TransportCostExtensions)
                {
                    if (! ((int?)this.Model.Entity.CityId).IsNullOrZero() && this.Model.Entity.CityId != ext.CityId)
                    {
                        alreadyDeliveringCities.Add(DbContext.Cities.Where(x => x.Id == ext.CityId).FirstOrDefault());
                    }
                }

                return allCities.Except(alreadyDeliveringCities).ToList();
            }
        }

        private TransportCostModel _transportCostModel;
        public TransportCostModel TransportCostModel
        {
            get { return this._transportCostModel; }
            set 
            {
                this._transportCostModel = value;
                this.NotifyPropertyChanged("TransportCostModel");
            }
        }

        #endregion

        #region Constructors

        public TransportCostExtensionEditViewModel(BaseInnerEditableListViewModel<TransportCostExtensionModel, TransportCostExtension> editableListViewModel, TransportCostExtensionModel model, TransportCostModel transportCostModel) : base(editableListViewModel, model)
        {
            this.TransportCostModel = transportCostModel;

            this.InitializeViewModel();
        }

        #endregion

        #region Methods
        #endregion

        #region Overriden methods

        public async override Task<bool> SaveAsync()
        {
            // Returns true without persisting anything; the edited values stay on the tracked
            // entity.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }

        public async override Task CancelAsync()
        {
            // REFRESH THE ENTITY SPECIFIED info
            // An entity not yet stored has nothing in the database to reload from.
            if (!Model.Entity.IsNew)
            {
                await App.DatabaseContext.Entry(Model.Entity).ReloadAsync();
            }
        }

        public override void Delete(){
            // The entity leaves the father collection first so it disappears from the parent. Only
            // stored entities are also removed through the inner list's DbContext, since a new one
            // has no stored row to delete.
            this.SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            if (!Model.Entity.IsNew)
            {
                this.SourceInnerEditableListViewModel.DbContext.Set<TransportCostExtension>().Remove(Model.Entity);
            }

            // Raised after the removal so the parent and the list re-read their state.
            this.TransportCostModel.NotifyPropertyChanged("IsProvinceEnabled");
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
        #endregion
    }
}
