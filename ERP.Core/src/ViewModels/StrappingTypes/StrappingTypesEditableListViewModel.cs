/*
 * List view model for strapping types. The constructor wires a filter view model that calls back
 * into Filter and builds a query over the StrappingTypes set. It also builds a sorter over three
 * columns and a paginator that combines both, then starts loading the table asynchronously,
 * turning each entity into a model through ModelBuilder. Add and Edit open dialogs and pass this
 * list along, so the dialogs can refresh it after a successful save.
 */
namespace ERP.Core.ViewModels.StrappingTypes
{
    using System.Collections.Generic;
    using System.Data.Entity;

    using ERP.Core.Models;
    using ERP.Core.UserControls.ApplicationFunctionalities;
    using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
    using ERP.Core.UserControls.StrappingTypes;
    using ERP.Core.Utils;
    using ERP.Core.ViewModels;
    using ERP.Database;
    using ERP.Domain.Components.Paginator;
    using ERP.Domain.Components.Queries;
    using ERP.Domain.Components.Sorter;

    public class StrappingTypesEditableListViewModel : BaseEditableListViewModel<StrappingTypeModel, StrappingType>
    {
        public StrappingTypesEditableListViewModel(bool shouldPaginate = true)
            : base(shouldPaginate)
        {
            // The Filter method is passed as the callback, so a change in the filter view model
            // re-runs this list's query.
            this.FilterViewModel = new StrappingTypesFilterViewModel(this.Filter);

            // With fake Expression as default to get all results by default
            var queryBuilder = new QueryBuilder<StrappingType>(this.DbContext.StrappingTypes, null);
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // The sortable columns are Code, ExternalCode and Description; Code is the only one
            // given an extra argument.
            var sortableFieldsList = new List<SortableField<StrappingType>>()
            {
                new SortableField<StrappingType>(entity => entity.Code, 1),
                new SortableField<StrappingType>(entity => entity.ExternalCode),
                new SortableField<StrappingType>(entity => entity.Description),
            };
            var sorter = new Sorter<StrappingType>(sortableFieldsList);

            // The paginator owns both the query builder and the sorter, so paging, sorting and
            // filtering all go through it.
            this.Paginator = new Paginator<StrappingType>(queryBuilder, 15, 7, sorter);

            // Asynchronous table load
            this.BuildListAsync(this.ModelBuilder);
        }

        /// <inheritdoc />
        public override void Add(object param)
        {
            // A brand-new StrappingType is wrapped in a model here. The add dialog therefore
            // starts empty, and its entity counts as new until it is saved.
            WindowsManager.OpenWindow(
                new AddWindow(new StrappingTypeAdd(this, new StrappingTypeModel(new StrappingType()))),
                "StrappingTypes.StrappingTypeAdd.Title.Label");
        }

        /// <inheritdoc />
        public override void Edit(StrappingTypeModel model)
        {
            // Only the id is passed, so the edit dialog loads its own model instead of changing
            // the row object shown in the list.
            WindowsManager.OpenWindow(
                new EditWindow(new StrappingTypeEdit(this, model.Entity.Id)),
                "StrappingTypes.StrappingTypeEdit.Title.Label");
        }

        public override void Delete(StrappingTypeModel model)
        {
        }

        /// <inheritdoc />
        public override StrappingTypeModel ModelBuilder(StrappingType entity = null)
        {
            // The entity parameter is optional and defaults to null. This method is also the
            // delegate that BuildListAsync uses to map each loaded entity.
            return new StrappingTypeModel(entity);
        }
    }
}
