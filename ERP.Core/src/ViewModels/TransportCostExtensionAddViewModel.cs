/*
 * Backs the form that adds a transport cost extension under a parent transport cost. The parent is
 * passed in as TransportCostModel and fixes which province's cities are offered. Nothing is
 * written to the database here. SaveAsync only attaches the new entity to the inner list's father
 * collection and raises the parent and list notifications.
 */
using System.Threading.Tasks;
using System.Windows.Media.Animation;
using ERP.Core;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class TransportCostExtensionAddViewModel : BaseAddViewModel<TransportCostExtensionModel, TransportCostExtension>
    {
        #region Properties

        /// <summary>
        /// Recomputed on every read as the cities of the parent's province minus those already used
        /// by its extensions. Except uses default equality, so it relies on both queries returning
        /// the same tracked City instances from one DbContext. First throws if an extension's
        /// CityId matches no city.
        /// </summary>
        public List<City> UnusedCities
        {
            get
            {
                List<City> allCities = DbContext.Cities.Where(x => x.ProvinceId == this.TransportCostModel.Entity.ProvinceId).ToList();
                List<City> alreadyDeliveringCities = new List<City>();

                foreach (TransportCostExtension ext in this.TransportCostModel.Entity.TransportCostExtensions)
                {
                    alreadyDeliveringCities.Add(DbContext.Cities.Where(x => x.Id == ext.CityId).First());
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

        public TransportCostExtensionAddViewModel(BaseInnerEditableListViewModel<TransportCostExtensionModel, TransportCostExtension> editableListViewModel, TransportCostExtensionModel entityModel, TransportCostModel transportCostModel) : base(editableListViewModel, entityModel)
        {
            this.TransportCostModel = transportCostModel;
        }

        public TransportCostExtensionAddViewModel(IEditableListViewModel<TransportCostExtensionModel, TransportCostExtension> editableListViewModel, TransportCostExtensionModel entityModel)
        {
        }

        #endregion


        #region Methods
        #endregion

        #region Overriden methods

        /// <summary>
        /// Nothing needs undoing here, because the new entity joins the father collection only in
        /// SaveAsync.
        /// </summary>
        public async override Task CancelAsync()
        {
        }

        public async override Task<bool> SaveAsync()
        {
            // if the insert pattern is false, we have to manually add the product to the Father Collection, in that
            // case the Father Collection is not bound to the Savable Collection in the DB
            if (!this.SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                // The Contains check skips an entity already in the collection, so saving twice
                // does not add it twice.
                this.SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }

            // Raised so the parent re-evaluates IsProvinceEnabled now that it holds one more
            // extension.
            TransportCostModel.NotifyPropertyChanged("IsProvinceEnabled");
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            // Always reports success; no validation happens here.
            return true;
        }

        #endregion
    }
}
