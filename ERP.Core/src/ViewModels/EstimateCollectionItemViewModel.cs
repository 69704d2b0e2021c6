/*
 * Wraps one estimate entity as an editable list row and keeps its computed estimate details in
 * step with each edit. Every editable setter writes the entity field, asks the shared
 * EstimatesBuilder to rebuild details for the model, then raises change notifications. Customer
 * and destination changes first reload the tray assembly suppliers, which can reset the chosen
 * supplier before the rebuild. The cost combo items, the supplier list and the production quality
 * search are loaded on first read and then cached. The builder must be set before any supplier
 * load or setter runs.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Database;
using ERP.Core.Models;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
    public class EstimateCollectionItemViewModel : BaseCollectionItemViewModel<EstimateModel, Estimate>
    {
        private bool disposedValue;

        /// <summary>
        /// Cost combo items from the UsersCosts combo box, loaded once and never refreshed. For an
        /// Employee login only ids from MinCostId to MaxCostId inclusive are kept, so min 3 and max
        /// 5 keep keys 3, 4 and 5. Other logins see every undeleted item.
        /// </summary>
        private Dictionary<int, string> _usersCostsComboItems;
        public Dictionary<int, string> UsersCostsComboItems
        {
            get
            {
                if (this._usersCostsComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        this._usersCostsComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "UsersCosts", new List<string> { nameof(ComboBoxItem.ComboBox) }).ToDictionary(x => x.Id, x => x.Name);

                        using (AuthenticationEntityModel authenticationEntityModel = new AuthenticationEntityModel(SessionHandler.GetAuthenticationEntity()))
                        {
                            if (authenticationEntityModel.PersonalInformationsEntity is Employee)
                            {
                                var min = ((Employee)authenticationEntityModel.PersonalInformationsEntity).MinCostId;
                                var max = ((Employee)authenticationEntityModel.PersonalInformationsEntity).MaxCostId;
                                this._usersCostsComboItems = _usersCostsComboItems.Where(x => (x.Key >= min) && (x.Key <= max)).ToDictionary(x => x.Key, x => x.Value);
                            }
                        }
                    }
                }
                return this._usersCostsComboItems;
            }
        }
        
        /// <summary>
        /// Filled by SetUpTrayAssemblySuppliers only when the BOM is to be assembled. Otherwise it
        /// stays null, and each read of AvailableSuppliers calls the loader again.
        /// </summary>
        private Dictionary<int, string> _availableSuppliers;
        public Dictionary<int, string> AvailableSuppliers
        {
            get 
            {
                if (_availableSuppliers == null)
                {
                    SetUpTrayAssemblySuppliers();
                }
                return _availableSuppliers; 
            }
        }

        public QualitiesSearchListViewModel _productionQualitiesSearchListViewModel;

        public QualitiesSearchListViewModel ProductionQualitiesSearchListViewModel
        {
            get
            {
                if (this._productionQualitiesSearchListViewModel == null)
                {
                    // The search starts on the current quality, or 0 when none is set. Its filters
                    // are fixed at creation, so a later change to the builder's BOM type does not
                    // refilter it.
                    this._productionQualitiesSearchListViewModel = new QualitiesSearchListViewModel(Model.Entity.ProductionQualityId ?? 0, Window);
                    this._productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality);

                    //Filtro le Qualità a seconda del legame con il tipodisego
                    if (this.EstimatesBuilder != null)
                    { 
                        if (this.EstimatesBuilder.Bom.Type == DrawingType.teAccessorio)
                            this._productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Type == QualityType.ForAccessoriesAndCorrugates);
                        else
                            this._productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Type != QualityType.ForAccessoriesAndCorrugates);
                    }
                }
                return this._productionQualitiesSearchListViewModel;
            }
        }

        private EstimatesBuilder _estimatesBuilder;
        public EstimatesBuilder EstimatesBuilder
        { 
            get { return this._estimatesBuilder; }
            set
            {
                this._estimatesBuilder = value;
                this.NotifyPropertyChanged("EstimatesBuilder");
            }
        }

        /// <summary>
        /// The value comes from the model. The Quantity setter raises this property's notification
        /// so bindings reread it after the details rebuild.
        /// </summary>
        public decimal M2Quantity
        {
            get 
            {
                return this.Model.M2Quantity; 
            }
            set 
            {
            }
        }
        
        public decimal Quantity
        {
            get { return base.Model.Entity.Quantity; }
            set 
            {
                base.Model.Entity.Quantity = value;
                // Details are rebuilt after the entity field is written so the new quantity is
                // used. EstimatesBuilder must not be null here, and the same holds for the other
                // setters.
                this.EstimatesBuilder.CreateEstimatesDetails(base.Model);
                
                this.NotifyPropertyChanged("Quantity");
                this.NotifyPropertyChanged("M2Quantity");
            }
        }


        public int CostId
        {
            get { return base.Model.Entity.CostId; }
            set
            {
                base.Model.Entity.CostId = value;
                this.EstimatesBuilder.CreateEstimatesDetails(base.Model);
                this.NotifyPropertyChanged("CostId");
            }
        }


        public int CustomerId
        {
            get { return base.Model.Entity.CustomerId; }
            set
            {
                base.Model.Entity.CustomerId = value;
                // Suppliers depend on the customer, so they are reloaded first. This can replace
                // TrayAssemblySupplierId before the rebuild reads it.
                SetUpTrayAssemblySuppliers();
                this.EstimatesBuilder.CreateEstimatesDetails(base.Model);
                this.NotifyPropertyChanged("CustomerId");
            }
        }


        public int? DestinationId
        {
            get { return base.Model.Entity.DestinationId; }
            set
            {
                base.Model.Entity.DestinationId = value;
                // A null destination widens the supplier query to every destination of the
                // customer.
                SetUpTrayAssemblySuppliers();
                this.EstimatesBuilder.CreateEstimatesDetails(base.Model);
                this.NotifyPropertyChanged("DestinationId");
            }
        }


        public int? TrayAssemblySupplierId
        {
            get { return base.Model.Entity.TrayAssemblySupplierId; }
            set
            {
                base.Model.Entity.TrayAssemblySupplierId = value;
                this.EstimatesBuilder.CreateEstimatesDetails(base.Model);
                this.NotifyPropertyChanged("TrayAssemblySupplierId");
            }
        }

        public int? ProductionQualityId
        {
            get { return base.Model.Entity.ProductionQualityId; }
            set
            {
                base.Model.Entity.ProductionQualityId = value;
                this.EstimatesBuilder.CreateEstimatesDetails(base.Model);
                this.NotifyPropertyChanged("ProductionQualityId");
            }
        }

        public bool IsPrecompiled { get; set; }


        public EstimateCollectionItemViewModel(EstimateModel model, DynaWindow window, ErpDatabaseContainer dbContext, EstimatesBuilder estimateBuilder) : base(model, window, dbContext)
        {
            
            // Must be assigned before SetUpTrayAssemblySuppliers, which reads
            // EstimatesBuilder.Bom.
            this.EstimatesBuilder = estimateBuilder;
            SetUpTrayAssemblySuppliers();
        }

        public void SetUpTrayAssemblySuppliers()
        {
            if (EstimatesBuilder.Bom.IsToAssembly)
            {
                // Uses its own short-lived context on the selected connection string, disposed
                // right after the query.
                using (ErpDatabaseContainer dbContextVariant = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Rows are ordered by distance and materialized, then grouped in memory by
                    // supplier, keeping each supplier's first and nearest row. For example, A at
                    // 12 and 30 km and B at 8 km give B labelled 8.00 Km, then A labelled 12.00
                    // Km.
                    _availableSuppliers = dbContextVariant
                                    .Distances
                                    .Include("Supplier")
                                    .Where(x => x.CustomerId == CustomerId
                                                && (DestinationId == null || x.DestinationId == DestinationId)
                                                && x.Supplier.IsTrayAssembly
                                                && !x.IsDeleted)
                                    .OrderBy(x => x.DistanceKm)
                                    .ToList()
                                .GroupBy(x => x.SupplierId)
                                .Select(g => g.First())
                                .Select(x => new { Key = x.SupplierId, Value = $"{x.Supplier.Name1} - {x.DistanceKm:N2} Km" })
                                .ToDictionary(x => x.Key, x => x.Value);
                }
                // The default supplier is First() of a dictionary filled in ascending distance
                // order. Writing the entity directly skips the details rebuild, which the customer
                // and destination setters run afterwards. With no suppliers, the previous choice
                // is kept.
                if (this._availableSuppliers.Any())
                { 
                    this.Model.Entity.TrayAssemblySupplierId = _availableSuppliers.First().Key;
                    this.NotifyPropertyChanged("TrayAssemblySupplierId");
                }
            }
        }

        #region IDisposable Support

        protected override void Dispose(bool disposing)
        {
            // The base is disposed on every call, while the flag only guards this class's own
            // cleanup.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Reading the property builds the search view model if it was never read, then
                    // disposes it.
                    this.ProductionQualitiesSearchListViewModel.Dispose();
                    this._productionQualitiesSearchListViewModel = null;
                }
                this.disposedValue = true;
            }
        }
        #endregion
    }
}
