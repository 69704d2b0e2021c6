/*
 * Builds a paged, sortable list of paper additional cost records and sends its add, edit and
 * delete actions to windows and dialogs. The constructor sets up four things: a filter view model
 * whose callback calls Filter, a query over DbContext.PaperAdditionalCosts with FluteDefinition
 * included, a sorter, and the Paginator that combines the query and sorter. It then starts loading
 * the first page through ModelBuilder, which wraps each entity in a PaperAdditionalCostModel. The
 * add, edit and delete view models each receive this instance as their source list.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.PaperAdditionalCosts;
using ERP.Domain.Components.Paginator;
using ERP.Database;
using System.Collections.Generic;
using System.Linq.Expressions;
using ERP.Domain.Components.Paginator;
using System.Windows.Controls;
using System.ComponentModel.DataAnnotations;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Core.ViewModels.Dialogs;
using ERP.Domain.Components.Exporter;

namespace ERP.Core.ViewModels
{
    public class PaperAdditionalCostsEditableListViewModel : BaseEditableListViewModel<PaperAdditionalCostModel,PaperAdditionalCost>
    {
        public PaperAdditionalCostsEditableListViewModel(bool shouldPaginate = true)
            : base(shouldPaginate)
        {
            // The lambda is called later, so every filter change runs Filter on this instance at
            // that moment.
            FilterViewModel = new PaperAdditionalCostsFilterViewModel(() => Filter());

            // Navigation paths handed to the query builder as includes, so each loaded entity
            // comes with its FluteDefinition.
            List<string> includedProperties = new List<string>
            {
                "FluteDefinition"
            };

            IQueryBuilder<PaperAdditionalCost> queryBuilder = new QueryBuilder<PaperAdditionalCost>(DbContext.PaperAdditionalCosts, includes: includedProperties);
            // The predicate is always true, so the default query excludes no rows.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Only the flute code field gets an explicit ascending direction and a third argument
            // of 0; the other fields use the SortableField defaults.
            List<SortableField<PaperAdditionalCost>> sortableFields = new List<SortableField<PaperAdditionalCost>>
            {
                new SortableField<PaperAdditionalCost>(entity => entity.FluteDefinition.Code, SortDirection.Ascending, 0),
                new SortableField<PaperAdditionalCost>(entity => entity.TrimCost),
                new SortableField<PaperAdditionalCost>(entity => entity.TrimPercent),
                new SortableField<PaperAdditionalCost>(entity => entity.TubeCost),
                new SortableField<PaperAdditionalCost>(entity => entity.TubePercent),
                 new SortableField<PaperAdditionalCost>(entity => entity.StarchCost),
                new SortableField<PaperAdditionalCost>(entity => entity.StarchPercent),
            };
            Sorter<PaperAdditionalCost> sorter = new Sorter<PaperAdditionalCost>(sortableFields);
            Paginator = new Paginator<PaperAdditionalCost>(queryBuilder, sorter: sorter);

            // Not awaited, so the constructor can return before the list is filled.
            BuildListAsync(ModelBuilder);
        }

       
        public override PaperAdditionalCostModel ModelBuilder(PaperAdditionalCost entity)
        {
            return new PaperAdditionalCostModel(entity);
        }

        

        public override void Add(object param)
        {
            // The add control gets this list and a fresh unsaved entity wrapped in a model; the
            // second argument is the resource key for the window title.
            WindowsManager.OpenWindow(new AddWindow(new PaperAdditionalCostAdd(this, new PaperAdditionalCostModel(new PaperAdditionalCost()))), "PaperAdditionalCosts.PaperAdditionalCostAdd.Title.Label");
        }

        public override void Edit(PaperAdditionalCostModel model)
        {
            // Only the entity Id is passed, so the edit control works from that key and not from
            // this row's model instance.
            WindowsManager.OpenWindow(new EditWindow(new PaperAdditionalCostEdit(this, model.Entity.Id)), "PaperAdditionalCosts.PaperAdditionalCostEdit.Title.Label");
        }

        public override void Delete(PaperAdditionalCostModel model)
        {
            // Deletion goes through a confirmation dialog whose view model holds this list and the
            // selected row model.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog
            {
                DataContext = new PaperAdditionalCostDeleteViewModel(this, model)
            }));
        }
    }
}
