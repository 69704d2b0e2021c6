/*
 * Keeps a customer's tolerance rows editable, holding the parent entity collection, the database
 * context and the row view models in step on add and delete. Row view models are built lazily from
 * ModelsList. The shared measure unit is read from the first row unless it is set explicitly, and
 * setting it also loads that unit's decimals count. New rows are only allowed once the parent
 * customer has a tolerance type.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels.CustomerTolerances
{
    public class CustomerTolerancesInnerEditableListViewModel : BaseInnerEditableListViewModel<CustomerToleranceModel, CustomerTolerance>
    {
        private ObservableCollection<CustomerToleranceCollectionItemViewModel> _customerToleranceCollectionItemViewModels;
        private int? _measureUnitId;
        private int _measureUnitDecimalsNumber;

        /// <summary>
        /// Built once, on first access, from whatever ModelsList holds at that moment; later
        /// changes go through Add and Delete.
        /// </summary>
        public ObservableCollection<CustomerToleranceCollectionItemViewModel> CustomerToleranceCollectionItemViewModels => _customerToleranceCollectionItemViewModels ?? (_customerToleranceCollectionItemViewModels = new ObservableCollection<CustomerToleranceCollectionItemViewModel>(ModelsList.Select(x => new CustomerToleranceCollectionItemViewModel(x, Window, DbContext, this))));
        private CustomerModel FatherModel { get; set; }
        public int MeasureUnitId
        {
            get
            {
                if (!_measureUnitId.HasValue)
                {
                    // Cached after the first read: the first row's unit, or 0 when the list is
                    // empty.
                    _measureUnitId = CustomerToleranceCollectionItemViewModels.FirstOrDefault()?.Model.Entity.MeasureUnitId ?? 0;
                }

                return _measureUnitId.Value;
            }

            set
            {
                _measureUnitId = value;
                NotifyPropertyChanged(nameof(MeasureUnitId));

                // A null or zero unit leaves MeasureUnitDecimalsNumber at its previous value.
                if (!_measureUnitId.IsNullOrZero())
                {
                    MeasureUnitDecimalsNumber = DbContext.MeasureUnits.FirstOrDefault(x => x.Id == _measureUnitId).Type;
                }
            }
        }
        public int MeasureUnitDecimalsNumber
        {
            get => _measureUnitDecimalsNumber;
            set
            {
                _measureUnitDecimalsNumber = value;
                NotifyPropertyChanged(nameof(MeasureUnitDecimalsNumber));
            }
        }

        public override bool CanAdd(object param)
        {
            if (!base.CanAdd(param))
            {
                return false;
            }

            // The customer set in the constructor must already have a tolerance type before rows
            // can be added.
            return FatherModel.Entity.ToleranceType.HasValue;
        }

        public override void Add(object param)
        {
            // Each new row takes the list's current measure unit, so rows share one unit.
            var newCustomerTolerance = new CustomerTolerance()
            {
                MeasureUnitId = MeasureUnitId
            };

            var newCustomerToleranceModel = new CustomerToleranceModel(newCustomerTolerance);
            FatherCollection.Add(newCustomerTolerance);
            // If the row collection has not been built yet, nothing is appended here, because it
            // is created from ModelsList on first access.
            _customerToleranceCollectionItemViewModels?.Add(new CustomerToleranceCollectionItemViewModel(newCustomerToleranceModel, Window, DbContext, this));
            NotifyPropertyChanged(nameof(ModelsList));
        }

        public override void Delete(CustomerToleranceModel model)
        {
            FatherCollection.Remove(model.Entity);

            // Only entities the context tracks are removed from the set; a row that was never
            // attached is just dropped from the parent collection.
            if (DbContext.Entry(model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                DbContext.CustomerTolerances.Remove(model.Entity);
            }
            // First throws if no row view model wraps this model.
            CustomerToleranceCollectionItemViewModels.Remove(CustomerToleranceCollectionItemViewModels.First(x => x.Model == model));
            NotifyPropertyChanged(nameof(ModelsList));
        }

        /// <summary>
        /// Rows are edited in place, so there is nothing to do here.
        /// </summary>
        public override void Edit(CustomerToleranceModel model) { }

        public override CustomerToleranceModel ModelBuilder(CustomerTolerance entity)
        {
            return new CustomerToleranceModel(entity);
        }

        public CustomerTolerancesInnerEditableListViewModel(ObservableCollection<CustomerTolerance> fatherCollection, ErpDatabaseContainer sourceDbContext, CustomerModel fatherModel)
            : base(fatherCollection, sourceDbContext)
        {
            FatherModel = fatherModel;
        }
    }
}
