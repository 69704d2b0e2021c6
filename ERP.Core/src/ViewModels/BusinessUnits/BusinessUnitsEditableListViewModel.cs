/*
 * Lists business units in a paged, sortable grid and opens add and edit windows for them. The
 * constructor sets up a filter view model, a query builder over the BusinessUnits set, a sorter
 * and a paginator. It then starts filling the list through ModelBuilder, which wraps each entity
 * in a BusinessUnitModel. Add hands a blank entity to the add control. Edit passes only the entity
 * id, so the edit view model loads its own copy of the entity.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.BusinessUnits;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.BusinessUnits
{
    public class BusinessUnitsEditableListViewModel : BaseEditableListViewModel<BusinessUnitModel, BusinessUnit>
    {
        public BusinessUnitsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            this.FilterViewModel = new BusinessUnitsFilterViewModel(Filter);
            IQueryBuilder<Database.BusinessUnit> queryBuilder =
                new QueryBuilder<Database.BusinessUnit>(this.DbContext.BusinessUnits);

            // An always-true default condition lets every business unit row through.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            // Code comes first and is given an explicit ascending direction. Description and
            // ExternalCode use whatever default direction SortableField applies.
            ISorter<Database.BusinessUnit> sorter =
                new Sorter<Database.BusinessUnit>(new List<SortableField<BusinessUnit>>()
                {
                    new SortableField<Database.BusinessUnit>(entity => entity.Code, SortDirection.Ascending),
                    new SortableField<Database.BusinessUnit>(entity => entity.Description),
                    new SortableField<Database.BusinessUnit>(entity => entity.ExternalCode),
                });
            this.Paginator = new Paginator<Database.BusinessUnit>(queryBuilder, 15, 7, sorter);

            // BuildListAsync is not awaited, so the constructor returns before the list has
            // finished loading.
            this.BuildListAsync(this.ModelBuilder);
        }

        public override BusinessUnitModel ModelBuilder(BusinessUnit entity = null)
        {
            return new BusinessUnitModel(entity);
        }

        public override void Add(object param)
        {
            var window = new AddWindow(
            new BusinessUnitAdd(editableListViewModel: this, new BusinessUnitModel(new BusinessUnit())));

            // The title is passed as a resource key, not as display text.
            WindowsManager.OpenWindow(window, "BusinessUnits.BusinessUnitAdd.Title.Label");
        }

        public override void Edit(BusinessUnitModel model)
        {
            WindowsManager.OpenWindow(new EditWindow(new BusinessUnitEdit(this, model.Entity.Id)), "BusinessUnits.BusinessUnitEdit.Title.Label");
        }

        public override void Delete(BusinessUnitModel model)
        {
        }
    }
}
