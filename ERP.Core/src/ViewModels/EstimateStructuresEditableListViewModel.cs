/*
 * Lists all estimate structures in pages, sortable by name, and opens separate windows for adding
 * and editing them. Filtering turns the search text into name conditions and rebuilds the list.
 * Paging and sorting also rebuild the list, using the same model builder.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.EstimateStructures;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Sorter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls.Primitives;

namespace ERP.Core.ViewModels
{
    public class EstimateStructuresEditableListViewModel : BaseEditableListViewModel<EstimateStructureModel, EstimateStructure>
    {
        public EstimateStructuresEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            var queryBuilder = new QueryBuilder<EstimateStructure>(dbSet: DbSet);

            // The always-true default condition keeps every structure in the unfiltered list.
            queryBuilder.DefaultWhereExpressions.Add(entity => (true));


            List<SortableField<EstimateStructure>> sortableFields = new List<SortableField<EstimateStructure>>
            {
                new SortableField<EstimateStructure>(entity => entity.Name,         1, 0),
            };
            var sorter = new Sorter<EstimateStructure>(sortableFields);

            Paginator = new Paginator<EstimateStructure>(queryBuilder, 15, 7, sorter);
            BuildListAsync(ModelBuilder);
        }

        public override EstimateStructureModel ModelBuilder(EstimateStructure entity)
        {
            return new EstimateStructureModel(entity);
        }

        #region EntityActions

        public override void Add(object param)
        {
            WindowsManager.OpenWindow(new UserControls.ApplicationFunctionalities.Templates.Windows.AddWindow(new EstimateStructureAdd(this, new EstimateStructureModel()), false), "Add");
        }

        public override void Edit(EstimateStructureModel model)
        {
            if (model == null) return;
            // Only the entity id is handed to the edit control; a null model opens nothing.
            WindowsManager.OpenWindow(new UserControls.ApplicationFunctionalities.Templates.Windows.AddWindow(new EstimateStructureEdit(this, model.Entity.Id), false), "Edit");
        }

        public override void Delete(EstimateStructureModel model)
        {
        }

        #endregion EntityActions

        #region Filter
        public override void Filter()
        {
            Paginator.QueryBuilder.ResetDefaults();

            var customPredicates = new List<System.Linq.Expressions.Expression<Func<EstimateStructure, bool>>>();

            Page page = null;

            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Each space-separated word yields its own Name.Contains condition. Example:
                // "steel frame" gives one condition for "steel" and one for "frame". Two spaces in
                // a row produce an empty word, and Contains with an empty string matches every
                // name.
                var filterStringArray = FilterModel.MixedFilterString.Split(' ');

                foreach (var mixedFilter in filterStringArray)
                {
                    System.Linq.Expressions.Expression<Func<EstimateStructure, bool>> likeConditions;

                    // The lambda captures the foreach variable, which C# creates fresh for each
                    // iteration, so each condition keeps its own word.
                    likeConditions = (entity => entity.Name.Contains(mixedFilter));
                    customPredicates.Add(likeConditions);
                }

                // A non-empty filter jumps to the first page. With empty text, page stays null and
                // no custom conditions are passed.
                page = Page.FirstPage;
            }

            BuildListAsync(ModelBuilder, page, whereExpressions: customPredicates);
        }

        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        #endregion Filter

        #region Sort
        public override void Sort(SortableField<EstimateStructure> sortableField)
        {
            // The chosen field's direction is set on the sorter, and the list is then rebuilt with
            // that order.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
            BuildListAsync(ModelBuilder);
        }

        #endregion Sort
    }
}
