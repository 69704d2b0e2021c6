using System.Collections.Generic;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The pallet movements of a product transaction (its owner adds the transaction's filter and
    /// builds the list). The movements come from the transaction's rows, so none is entered or
    /// changed here; one can be deleted.
    /// </summary>
    public class PalletMovementsEditableListViewModel : BaseEditableListViewModel<PalletMovementModel, PalletMovement>
    {
        public ProductTransactionModel ProductTransactionModel { get; set; }

        public PalletMovementsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            IQueryBuilder<PalletMovement> queryBuilder = new QueryBuilder<PalletMovement>(DbContext.PalletMovements, null, null, null, null);
            queryBuilder.DefaultWhereExpressions.Add(entity => !entity.IsDeleted);
            List<SortableField<PalletMovement>> sortableFields = new List<SortableField<PalletMovement>>
            {
                new SortableField<PalletMovement>(entity => entity.Id, 1),
                new SortableField<PalletMovement>(entity => entity.Quantity, 0),
            };
            Paginator = new Paginator<PalletMovement>(queryBuilder, 15, 7, new Sorter<PalletMovement>(sortableFields));
        }

        public override PalletMovementModel ModelBuilder(PalletMovement entity)
        {
            return new PalletMovementModel(entity);
        }

        public override void Add(object param)
        {
        }

        public override void Edit(PalletMovementModel model)
        {
        }

        public override void Delete(PalletMovementModel model)
        {
            model.Entity.IsDeleted = true;
            DbContext.SaveChanges();
            BuildList(ModelBuilder);
        }
    }
}
