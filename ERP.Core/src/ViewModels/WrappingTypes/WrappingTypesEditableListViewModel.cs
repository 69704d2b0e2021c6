/*
 * Shows wrapping types in a paginated, sortable list and opens add or edit windows that call back
 * into it. The constructor sets up a filter that calls Filter, a query over
 * DbContext.WrappingTypes, a sorter and a paginator. It then starts building the list, with
 * ModelBuilder as the factory that turns each entity into a model.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.WrappingTypes;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Paginator;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.WrappingTypes
{
    public class WrappingTypesEditableListViewModel : BaseEditableListViewModel<WrappingTypeModel, WrappingType>
    {
        public WrappingTypesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            FilterViewModel = new WrappingTypesFilterViewModel(Filter);

            IQueryBuilder<WrappingType> queryBuilder = new QueryBuilder<WrappingType>(DbContext.WrappingTypes);
            // An always-true predicate keeps every row in the default query.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Code is the only field given an explicit direction, descending. The others use the
            // SortableField default.
            List<SortableField<WrappingType>> sortableFields = new List<SortableField<WrappingType>>
            {
                new SortableField<WrappingType>(entity => entity.Code, SortDirection.Descending),
                new SortableField<WrappingType>(entity => entity.ExternalCode),
                new SortableField<WrappingType>(entity => entity.Description)
            };

            Sorter<WrappingType> sorter = new Sorter<WrappingType>(sortableFields);

            Paginator = new Paginator<WrappingType>(queryBuilder, 15, 7, sorter);

            // The build is not awaited. SortCommand is notified right after so its enabled state
            // is checked again against the new sorter.
            BuildListAsync(ModelBuilder);
            SortCommand.RaiseCanExecuteChanged();
        }

        public override void Add(object param)
        {
            // The add and edit views receive this list view model. Their save paths use it to call
            // Filter and refresh the list.
            WindowsManager.OpenWindow(new AddWindow(new WrappingTypeAdd(this, new WrappingTypeModel(new WrappingType()))),
                "WrappingTypes.WrappingTypeAdd.Title.Label");
        }

        public override void Edit(WrappingTypeModel model)
        {
            WindowsManager.OpenWindow(new EditWindow(new WrappingTypeEdit(this, model.Entity.Id)),
                "WrappingTypes.WrappingTypeEdit.Title.Label");
        }

        public override void Delete(WrappingTypeModel model)
        {

        }

        public override WrappingTypeModel ModelBuilder(WrappingType entity = null)
        {
            return new WrappingTypeModel(entity);
        }
    }
}
