using ERP.Core.Models;
using ERP.Database;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Editable list of the deliveries of one production order row: the production twin of
    /// <see cref="DeliveriesInnerEditableListViewModel"/>.
    /// </summary>
    public class ProductionOrderRowDeliveriesInnerEditableListViewModel : BaseInnerEditableListViewModel<ProductionOrderRowDeliveryModel, Delivery>
    {
        private ObservableCollection<ProductionOrderRowDeliveryCollectionItemViewModel> _deliveryCollectionItemViewModels;

        public ProductionOrderRowCollectionItemViewModel ProductionOrderRowCollectionItemViewModel { get; }

        /// <summary>
        /// The customer of the row's order.
        /// </summary>
        public int? CustomerId => ProductionOrderRowCollectionItemViewModel.Order?.CustomerId;

        public ObservableCollection<ProductionOrderRowDeliveryCollectionItemViewModel> DeliveryCollectionItemViewModels
        {
            get
            {
                if (_deliveryCollectionItemViewModels == null)
                    _deliveryCollectionItemViewModels = new ObservableCollection<ProductionOrderRowDeliveryCollectionItemViewModel>(
                        ModelsList.Select(x => new ProductionOrderRowDeliveryCollectionItemViewModel(x, Window, DbContext, this)));
                return _deliveryCollectionItemViewModels;
            }
        }

        /// <summary>
        /// True if any delivery fails validation.
        /// </summary>
        public bool HasErrors => DeliveryCollectionItemViewModels.Any(x => !x.Model.Validate());

        public ProductionOrderRowDeliveriesInnerEditableListViewModel(ObservableCollection<Delivery> fatherCollection, ErpDatabaseContainer dbContext, ProductionOrderRowCollectionItemViewModel productionOrderRowCollectionItemViewModel)
            : base(fatherCollection, dbContext)
        {
            ProductionOrderRowCollectionItemViewModel = productionOrderRowCollectionItemViewModel;
        }

        public override ProductionOrderRowDeliveryModel ModelBuilder(Delivery entity)
        {
            return new ProductionOrderRowDeliveryModel(entity);
        }

        /// <summary>
        /// Adds a delivery with the row's defaults, numbered after the others.
        /// </summary>
        public override void Add(object param)
        {
            var productionOrderRow = ProductionOrderRowCollectionItemViewModel.Model.Entity;
            var delivery = new Delivery { Sequence = FatherCollection.Count };
            DeliveryModel.PopulateWithDefaults(delivery, CustomerId ?? 0, productionOrderRow);

            FatherCollection.Add(delivery);
            if (_deliveryCollectionItemViewModels != null)
                DeliveryCollectionItemViewModels.Add(new ProductionOrderRowDeliveryCollectionItemViewModel(ModelBuilder(delivery), Window, DbContext, this));
        }

        public override void Edit(ProductionOrderRowDeliveryModel model) { }

        /// <summary>
        /// Takes the delivery out of the row (a saved one is removed from the context) and numbers
        /// the rest again from zero.
        /// </summary>
        public override void Delete(ProductionOrderRowDeliveryModel model)
        {
            FatherCollection.Remove(model.Entity);
            if (!model.Entity.IsNew)
                DbContext.Set<Delivery>().Remove(model.Entity);
            else
                DbContext.Entry(model.Entity).State = EntityState.Detached;

            var item = DeliveryCollectionItemViewModels.FirstOrDefault(x => x.Model == model);
            if (item != null)
                DeliveryCollectionItemViewModels.Remove(item);

            var sequence = 0;
            foreach (var delivery in FatherCollection.OrderBy(x => x.Sequence))
                delivery.Sequence = sequence++;
        }
    }
}
