/*
 * Lists the non-deleted BOMs with their BomDetail loaded, sorted by code, 15 per page; adding,
 * editing and deleting do nothing here. Recalculate takes the selected models, or every listed
 * model when none is selected, and skips those without a detail. For each remaining model it runs
 * UpdateBomConai and copies the resulting ConaiWeight onto the product with the same id. One
 * SaveChanges stores everything, and Filter then reloads the list.
 */
using System.Collections.Generic;
using System.Linq;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.RecalculateConaiWeights;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The bills of materials whose CONAI weight is worked out again: the selected ones (all those
    /// listed when none is selected) take the weight their sizes, quality and materials give, and
    /// their products with them.
    /// </summary>
    public class RecalculateConaiWeightsEditableListViewModel : BaseEditableListViewModel<BomModel, Bom>
    {
        private DelegateCommand _recalculateCommand;

        public RecalculateConaiWeightsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            FilterViewModel = new RecalculateConaiWeightsFilterViewModel(() => Filter());

            // BomDetail is included so that the null check in Recalculate sees the loaded detail.
            var queryBuilder = new QueryBuilder<Bom>(DbContext.Boms, includes: new List<string> { nameof(Bom.BomDetail) });
            queryBuilder.DefaultWhereExpressions.Add(entity => !entity.IsDeleted);

            var sortableFields = new List<SortableField<Bom>>
            {
                new SortableField<Bom>(entity => entity.Code, SortDirection.Ascending),
            };
            Paginator = new Paginator<Bom>(queryBuilder, 15, 7, new Sorter<Bom>(sortableFields));

            BuildListAsync(ModelBuilder);
        }

        /// <summary>
        /// The command is enabled only when the list holds at least one model.
        /// </summary>
        public DelegateCommand RecalculateCommand => _recalculateCommand ??= new DelegateCommand(param => Recalculate(), param => ModelsList != null && ModelsList.Any());

        public override BomModel ModelBuilder(Bom entity) => new BomModel(entity);

        public override void Add(object param)
        {
        }

        public override void Edit(BomModel model)
        {
        }

        public override void Delete(BomModel model)
        {
        }

        private void Recalculate()
        {
            var models = ModelsList.Where(x => x.IsSelected).ToList();
            // When nothing is selected, every listed model is used.
            if (!models.Any())
            {
                models = ModelsList.ToList();
            }

            foreach (var model in models.Where(x => x.Entity.BomDetail != null))
            {
                model.UpdateBomConai();
                // A BOM whose product is not found still gets its own weight, and only the product
                // update is skipped.
                var product = DbContext.Products.FirstOrDefault(x => x.Id == model.Entity.ProductId);
                if (product != null)
                {
                    product.ConaiWeight = model.ConaiWeight;
                }
            }

            // A single save covers every BOM and product changed; Filter then rebuilds the list so
            // the new weights show.
            DbContext.SaveChanges();
            Filter();
        }
    }
}
