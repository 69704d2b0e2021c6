/*
 * Sets up the editable list of additional field definitions. The constructor builds a query over
 * the AdditionalFieldDefinitions set that also loads each row's Table, wraps it in a sorter and a
 * paginator, and starts building the list of models through ModelBuilder. Add, Edit and Delete
 * each open a window or dialog and hand the actual save or removal to the control or view model
 * they create. The companion filter view model receives the list's Filter as its callback and
 * matches the shared MixedFilterString against four text columns.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.AdditionalFieldDefinitions;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.AdditionalFieldDefinitions
{
    /// <summary>
    /// Defines the <see cref="AdditionalFieldDefinitionsEditableListViewModel" />
    /// </summary>
    public class AdditionalFieldDefinitionsEditableListViewModel : BaseEditableListViewModel<AdditionalFieldDefinitionModel, AdditionalFieldDefinition>
    {
        #region Constructors
        public AdditionalFieldDefinitionsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Table is requested explicitly because the first sort key and the first filter field
            // both navigate through the definition's Table.
            List<string> explicitInclusions = new List<string>() { "Table" };

            IQueryBuilder<AdditionalFieldDefinition> queryBuilder = new QueryBuilder<AdditionalFieldDefinition>(DbContext.AdditionalFieldDefinitions, null, null, null, explicitInclusions);
            // A predicate that is true for every entity, so by default no row is excluded.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            // The list's Filter method becomes the callback of the filter view model.
            FilterViewModel = new AdditionalFieldDefinitionsFilterViewModel(Filter);
            // The first field sorts by the table's description and is the only one given an
            // explicit direction, Ascending; the others use the SortableField constructor's
            // default.
            List<SortableField<AdditionalFieldDefinition>> sortableFields = new List<SortableField<AdditionalFieldDefinition>>()
            {
                { new SortableField<AdditionalFieldDefinition>(entity => entity.Table.Description, (int) SortDirection.Ascending) },
                { new SortableField<AdditionalFieldDefinition>(entity => entity.Sequence) },
                { new SortableField<AdditionalFieldDefinition>(entity => entity.Description) },
                { new SortableField<AdditionalFieldDefinition>(entity => entity.FieldType) },
                { new SortableField<AdditionalFieldDefinition>(entity => entity.Name) },
                { new SortableField<AdditionalFieldDefinition>(entity => entity.IsRequired) },
                { new SortableField<AdditionalFieldDefinition>(entity => entity.Prefix) },
                { new SortableField<AdditionalFieldDefinition>(entity => entity.Suffix) },
                { new SortableField<AdditionalFieldDefinition>(entity => entity.DefaultValue) },
                { new SortableField<AdditionalFieldDefinition>(entity => entity.ShouldSync) }
            };
            // The paginator wraps both the query builder and the sorter, so a single object holds
            // the query, its order and its paging.
            Paginator<AdditionalFieldDefinition> sortableAndPaginableQueryBuilder = new Paginator<AdditionalFieldDefinition>(queryBuilder, 15, 7, new Sorter<AdditionalFieldDefinition>(sortableFields));
            Paginator = sortableAndPaginableQueryBuilder;
            // The call is not awaited, so the constructor does not wait for the first list to be
            // built.
            BuildListAsync(ModelBuilder);
        }
        #endregion Constructors

        #region Methods

        public override void Add(object param)
        {
            // A new, empty entity wrapped in a model; nothing is written to the database here.
            AdditionalFieldDefinitionModel model = new AdditionalFieldDefinitionModel(new AdditionalFieldDefinition());
            AdditionalFieldDefinitionsAdd addControl = new AdditionalFieldDefinitionsAdd(this, model);

            AddWindow window = new AddWindow(addControl);
            window.MinHeight = 300;
            window.MinWidth = 800;

            WindowsManager.OpenWindow(window, "AdditionalFieldDefinitions.AdditionalFieldDefinitionsAdd.Title.Label");
        }

        public override void Edit(AdditionalFieldDefinitionModel model)
        {
            // Only the Id is passed on, so the edit control works from the id and not from this
            // row's model instance.
            int AdditionalFieldDefinitionId = model.Entity.Id;

            AdditionalFieldDefinitionsEdit editControl = new AdditionalFieldDefinitionsEdit(this, AdditionalFieldDefinitionId);

            EditWindow window = new EditWindow(editControl);
            window.MinHeight = 300;
            window.MinWidth = 800;

            WindowsManager.OpenWindow(window, "AdditionalFieldDefinitions.AdditionalFieldDefinitionsEdit.Title.Label");
        }

        public override void Delete(AdditionalFieldDefinitionModel model)
        {
            ConfirmDeletionDialog deletionDialog = new ConfirmDeletionDialog();
            // The delete view model gets the row's model and becomes the dialog's DataContext;
            // this method itself removes nothing.
            deletionDialog.DataContext = new AdditionalFieldDefinitionsDeleteViewModel(model);

            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(deletionDialog));
        }

        /// <summary>
        /// Maps each loaded entity to a model with no further lookups; it is the converter handed
        /// to BuildListAsync in the constructor.
        /// </summary>
        public override AdditionalFieldDefinitionModel ModelBuilder(AdditionalFieldDefinition entity)
        {
            return new AdditionalFieldDefinitionModel(entity);
        }

        #endregion Methods
    }

    /// <summary>
    /// Defines the <see cref="AdditionalFieldDefinitionsFilterViewModel" />
    /// </summary>
    internal class AdditionalFieldDefinitionsFilterViewModel : BaseFilterViewModel<AdditionalFieldDefinitionModel, AdditionalFieldDefinition>
    {
        #region Constructors

        public AdditionalFieldDefinitionsFilterViewModel(Action filterAction) : base(filterAction)
        {
        }

        #endregion Constructors

        #region Methods
        /// <summary>
        /// The flag is not read here; each call builds the same four fields and replaces the
        /// previous list.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Each field keeps rows whose column contains MixedFilterString; the lambdas read that
            // property from this instance, so the text current when a query runs is used. The
            // first field searches Table.Name.
            FilterableFields = new List<FilterableField<AdditionalFieldDefinition>>
            {
                new FilterableField<AdditionalFieldDefinition>(additionalFieldDefinition => additionalFieldDefinition.Table.Name.Contains(MixedFilterString), App.Resources.GetByKey("Entities.AdditionalFieldDefinitions.Properties.TableDescription.Label")),
                new FilterableField<AdditionalFieldDefinition>(additionalFieldDefinition => additionalFieldDefinition.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
                new FilterableField<AdditionalFieldDefinition>(additionalFieldDefinition => additionalFieldDefinition.FieldType.Contains(MixedFilterString), App.Resources.GetByKey("Entities.AdditionalFieldDefinitions.Properties.FieldType.Label")),
                new FilterableField<AdditionalFieldDefinition>(additionalFieldDefinition => additionalFieldDefinition.Name.Contains(MixedFilterString), App.Resources.GetByKey("Entities.AdditionalFieldDefinitions.Properties.Name.Label"))
            };
        }
        #endregion Methods
    }
}
