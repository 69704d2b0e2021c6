/*
 * Manages the expense rows of one order inside an editor that shares a single DbContext. It adds
 * and removes OrderExpense entities in the father collection. Alongside them it keeps a collection
 * of item view models, one for each model the base list holds. New rows are stamped with the
 * order's id. Removal either marks a saved entity for deletion or detaches an unsaved one.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels.OrderExpenses
{
    public class OrderExpensesInnerEditableListViewModel : BaseInnerEditableListViewModel<OrderExpenseModel, OrderExpense>
    {
        /// <summary>
        /// Copied onto every expense that Add creates.
        /// </summary>
        private int _orderId;

        /* Coleção das Order Expense Collection Item ViewModels */
        private ObservableCollection<OrderExpenseCollectionItemViewModel> _orderExpenseCollectionItemViewModels;
        public ObservableCollection<OrderExpenseCollectionItemViewModel> OrderExpenseCollectionItemViewModels
        {
            get
            {
                if (_orderExpenseCollectionItemViewModels == null)
                {
                    // Built on first read from ModelsList, with each model wrapped together with
                    // the shared Window and DbContext.
                    _orderExpenseCollectionItemViewModels = new ObservableCollection<OrderExpenseCollectionItemViewModel>(ModelsList.Select(x => new OrderExpenseCollectionItemViewModel(x, Window, DbContext)).ToList());
                }

                return _orderExpenseCollectionItemViewModels;
            }
            set
            {
                _orderExpenseCollectionItemViewModels = value;
                NotifyPropertyChanged(nameof(OrderExpenseCollectionItemViewModels));
            }
        }
        public OrderExpensesInnerEditableListViewModel(ObservableCollection<OrderExpense> fatherCollection, ErpDatabaseContainer dbContext, int orderId) : base(fatherCollection, dbContext)
        {
            _orderId = orderId;
        }

        /* Add */
        public override void Add(object param)
        {
            // The new entity belongs to this list's order from the start.
            OrderExpense orderExpense = new OrderExpense { OrderId = _orderId };

            FatherCollection.Add(orderExpense);

            // Looks up the model whose Entity is the expense just added, by reference, and wraps
            // it. A row view model is added only for that new entry.
            OrderExpenseCollectionItemViewModels.Add(ModelsList.Where(x => x.Entity == orderExpense).Select(x => new OrderExpenseCollectionItemViewModel(x, Window, DbContext)).FirstOrDefault());

            NotifyPropertyChanged(nameof(OrderExpenseCollectionItemViewModels));
        }

        /* Delete */
        public override void Delete(OrderExpenseModel model)
        {
            FatherCollection.Remove(model.Entity);

            // A saved row is removed through the context, so it is deleted when changes are saved.
            // A row that was never saved is detached instead, so it is neither inserted nor
            // deleted.
            if (!model.Entity.IsNew)
            {
                DbContext.Set<OrderExpense>().Remove(model.Entity);
            }
            else
            {
                DbContext.Entry(model.Entity).State = EntityState.Detached;
            }

            // Finds the row view model by reference to the same model instance.
            OrderExpenseCollectionItemViewModels.Remove(OrderExpenseCollectionItemViewModels.Where(x => x.Model == model).FirstOrDefault());

            NotifyPropertyChanged(nameof(OrderExpenseCollectionItemViewModels));
        }

        /* Edit */
        public override void Edit(OrderExpenseModel model)
        {
        }

        /* Model Builder */
        public override OrderExpenseModel ModelBuilder(OrderExpense entity)
        {
            // Wraps each entity in a new OrderExpenseModel with no further setup.
            return new OrderExpenseModel(entity);
        }
    }
}
