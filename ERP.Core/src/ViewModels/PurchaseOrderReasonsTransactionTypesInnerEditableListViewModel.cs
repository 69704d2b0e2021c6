/*
 * Manages the editable list of transaction types attached to one purchase order reason. Entities
 * live in FatherCollection. Beside it, a collection of item view models is built lazily from
 * ModelsList, and each item wraps a model together with the Window, the shared DbContext and this
 * list; Add and Delete keep the two collections in step. New entities are stamped with the
 * PurchaseOrderReasonId given to the constructor. Saved entities removed here are also removed
 * from the shared context.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class PurchaseOrderReasonsTransactionTypesInnerEditableListViewModel : BaseInnerEditableListViewModel<PurchaseOrderReasonTransactionTypeModel, PurchaseOrderReasonTransactionType>
    {
        /// <summary>
        /// Null until first read; the getter then fills it from ModelsList and keeps it, so
        /// entities added afterwards reach it only through Add.
        /// </summary>
        private ObservableCollection<PurchaseOrderReasonsTransactionTypeCollectionItemViewModel> _purchaseOrderReasonsTransactionTypeCollectionItemViewModels;
        private int _purchaseOrderReasonId;

        public ObservableCollection<PurchaseOrderReasonsTransactionTypeCollectionItemViewModel> PurchaseOrderReasonsTransactionTypeCollectionItemViewModels
        {
            get
            {
                if (_purchaseOrderReasonsTransactionTypeCollectionItemViewModels == null)
                {
                    // Each item view model gets this list as its owner, along with the shared
                    // DbContext.
                    _purchaseOrderReasonsTransactionTypeCollectionItemViewModels = new ObservableCollection<PurchaseOrderReasonsTransactionTypeCollectionItemViewModel>(ModelsList.Select(x => new PurchaseOrderReasonsTransactionTypeCollectionItemViewModel(x, Window, DbContext, this)));
                }

                return _purchaseOrderReasonsTransactionTypeCollectionItemViewModels;
            }
        }

        public int PurchaseOrderReasonId
        {
            get
            {
                return _purchaseOrderReasonId;
            }

            set
            {
                _purchaseOrderReasonId = value;
                NotifyPropertyChanged("PurchaseOrderReasonId");
            }
        }

        public PurchaseOrderReasonsTransactionTypesInnerEditableListViewModel(ObservableCollection<PurchaseOrderReasonTransactionType> fatherCollection, ErpDatabaseContainer dbContext, int purchaseOrderReasonId)
            : base(fatherCollection, dbContext)
        {
            // Goes through the setter, so a change notification is raised during construction.
            PurchaseOrderReasonId = purchaseOrderReasonId;
        }

        public override Task OnValidationTickElapsed()
        {
            return base.OnValidationTickElapsed();
        }

        public override void Add(object param)
        {
            var purchaseOrderReasonTransactionTypeModel = new PurchaseOrderReasonTransactionTypeModel(new PurchaseOrderReasonTransactionType());

            // Links the new entity to the reason by id only.
            purchaseOrderReasonTransactionTypeModel.Entity.PurchaseOrderReasonId = PurchaseOrderReasonId;
            FatherCollection.Add(purchaseOrderReasonTransactionTypeModel.Entity);

            if (PurchaseOrderReasonsTransactionTypeCollectionItemViewModels != null)
            {
                // The item wraps the same model instance that Delete later looks for when it
                // compares Model with the model passed in.
                PurchaseOrderReasonsTransactionTypeCollectionItemViewModels.Add(new PurchaseOrderReasonsTransactionTypeCollectionItemViewModel(purchaseOrderReasonTransactionTypeModel, Window, DbContext, this));
                NotifyPropertyChanged("PurchaseOrderReasonsTransactionTypeCollectionItemViewModels");
                NotifyPropertyChanged("FatherCollection");
            }
        }

        public override void Delete(PurchaseOrderReasonTransactionTypeModel model)
        {
            FatherCollection.Remove(model.Entity);

            // Entities never saved only leave the collection. Saved entities are also removed from
            // the shared context, so they are deleted when that context is saved.
            if (!model.Entity.IsNew)
            {
                DbContext.Set<PurchaseOrderReasonTransactionType>().Remove(model.Entity);
            }

            // First throws if no item view model wraps the given model, so the model must have
            // come through Add or have been present when the items were first built.
            PurchaseOrderReasonsTransactionTypeCollectionItemViewModels.Remove(PurchaseOrderReasonsTransactionTypeCollectionItemViewModels.First(x => x.Model == model));
        }

        public override void Edit(PurchaseOrderReasonTransactionTypeModel model)
        {
          
        }

        public override PurchaseOrderReasonTransactionTypeModel ModelBuilder(PurchaseOrderReasonTransactionType entity)
        {
            // Each entity is wrapped as it is, with no link to a parent model.
            return new PurchaseOrderReasonTransactionTypeModel(entity);
        }
    }
}
