/*
 * Drives a searchable, paged list of FEFCO boxes that shows all rows, sortable by Code or
 * Description, and loads the first page as soon as it is initialized. Rows are wrapped in
 * FefcoBoxModel, and because CanOpenWindow returns false they cannot be opened in a window.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class FefcoBoxesSearchListViewModel : BaseSearchListViewModel<FefcoBoxModel, FefcoBox>
    {
        public FefcoBoxesSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow)
        {
        }
        public FefcoBoxesSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            FilterViewModel = new FefcoBoxesFilterViewModel(Filter);
            var queryBuilder = new QueryBuilder<FefcoBox>(DbContext.FefcoBoxes);
            // An always-true condition, so the base query matches every box.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            // Page size 5 and a pages display limit of 7, going by the parameter names the product
            // groups list uses for this same constructor.
            Paginator = new Paginator<FefcoBox>(queryBuilder,
                5, 7, new Sorter<FefcoBox>(new List<SortableField<FefcoBox>> {
                    new SortableField<FefcoBox>(entity => entity.Code),
                    new SortableField<FefcoBox>(entity => entity.Description)
                }));

            // Unlike the two product lists, this one builds its first page during initialization.
            BuildListAsync(ModelBuilder);
        }

        public override FefcoBoxModel ModelBuilder(FefcoBox entity)
        {
            return new FefcoBoxModel(entity);
        }

        public override SearchListWindow GetSearchListWindow()
        {
            return new SearchListWindow(new UserControls.FEFCOBoxes.FEFCOBoxesSearchList() { DataContext = this });
        }

        private bool disposedValue;

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                // The flag only records that disposal has run; base.Dispose is still called on
                // every call.
                disposedValue = true;
            }
        }

        public override bool CanOpenWindow(FefcoBoxModel model)
        {
            return false;
        }
    }
}
