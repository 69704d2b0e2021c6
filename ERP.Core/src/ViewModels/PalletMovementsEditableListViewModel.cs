using System.Collections.Generic;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PalletMovements;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The pallet movements of a product transaction (its owner adds the transaction's filter and
    /// builds the list): a movement is added to the transaction or edited in its own window, or
    /// deleted.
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
            var model = new PalletMovementModel(new PalletMovement { ProductTransactionId = ProductTransactionModel.Entity.Id });
            WindowsManager.OpenWindow(new AddWindow(new PalletMovementAdd(this, model), false), "PalletMovements.PalletMovementAdd.Title.Label");
        }

        public override void Edit(PalletMovementModel model)
        {
            WindowsManager.OpenWindow(new EditWindow(new PalletMovementEdit(this, model), false), "PalletMovements.PalletMovementEdit.Title.Label");
        }

        /// <summary>
        /// The list has no filter of its own: it is read again with the transaction's filter.
        /// </summary>
        public override void Filter()
        {
            BuildList(ModelBuilder);
        }

        public override void Delete(PalletMovementModel model)
        {
            model.Entity.IsDeleted = true;
            DbContext.SaveChanges();
            BuildList(ModelBuilder);
        }
    }
}
