/*
 * Drives the paged, sortable list of flute definitions and opens the add, edit, delete and
 * undocked windows for it. The constructor wires a query builder, a filter view model, a sorter
 * and a paginator, then starts building rows, wrapping each entity through ModelBuilder. Add
 * starts from an empty FluteDefinition, while Edit hands the edit screen only the row's id.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.FluteDefinitions;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Extensions;
using Humanizer;

namespace ERP.Core.ViewModels
{
    public class FluteDefinitionsEditableListViewModel : BaseEditableListViewModel<FluteDefinitionModel, FluteDefinition>
    {
        public FluteDefinitionsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Including the product group eager-loads it, so the list can show and sort by the
            // group code.
            var queryBuilder = new QueryBuilder<FluteDefinition>(DbContext.FluteDefinitions, includes: new List<string>
            {
                nameof(FluteDefinition.SheetsOrderFinishedGoodProductGroup)
            });

            // An always-true default condition, so no row is excluded by default.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);


            // The filter view model receives this list's Filter method.
            FilterViewModel = new FluteDefinitionsFilterViewModel(Filter);

            var sorters = new List<SortableField<FluteDefinition>>
            {
                new SortableField<FluteDefinition>(entity => entity.Code),
                new SortableField<FluteDefinition>(entity => entity.Flute, 1),
                new SortableField<FluteDefinition>(entity => entity.TakeUpFactor),
                new SortableField<FluteDefinition>(entity => entity.Thickness),
                new SortableField<FluteDefinition>(entity => entity.Dimension1Increase),
                new SortableField<FluteDefinition>(entity => entity.Dimension2Increase),
                new SortableField<FluteDefinition>(entity => entity.SheetsPerMeter),
                new SortableField<FluteDefinition>(entity => entity.LeadTime),
                new SortableField<FluteDefinition>(entity => entity.SheetsOrderFinishedGoodProductGroup.Code),
                new SortableField<FluteDefinition>(entity => entity.PapersNumber),
                new SortableField<FluteDefinition>(entity => entity.MaxSheetsPerStack),
            };

            var sorter = new Sorter<FluteDefinition>(sorters);

            Paginator = new Paginator<FluteDefinition>(queryBuilder, sorter: sorter);
            BuildListAsync(ModelBuilder);
        }

        public override FluteDefinitionModel ModelBuilder(FluteDefinition entity) => new FluteDefinitionModel(entity);

        public override void Add(object param)
        {
            var fluteDefinitionEditTitle = "FluteDefinitions.FluteDefinitionAdd.Title.Text";

            // Starts from a new, empty FluteDefinition wrapped in a model.
            var fluteDefinitionViewModel = new FluteDefinitionAdd(this, new FluteDefinitionModel(new FluteDefinition()));

            var addWindow = new AddWindow(fluteDefinitionViewModel);

            WindowsManager.OpenWindow(addWindow, fluteDefinitionEditTitle);
        }

        public override void Edit(FluteDefinitionModel model)
        {
            var fluteDefinitionEditTitle = "FluteDefinitions.FluteDefinitionEdit.Title.Text";

            // Only the id is passed, not this list's model instance.
            var fluteDefinitionViewModel = new FluteDefinitionEdit(this, model.Entity.Id);

            var editWindow = new EditWindow(fluteDefinitionViewModel);

            WindowsManager.OpenWindow(editWindow, fluteDefinitionEditTitle);
        }
        public override void Delete(FluteDefinitionModel model)
        {
            // Deletion goes through a confirmation dialog whose view model holds this list and the
            // row's model. The dialog is shown with an empty title.
            var deleteTemplate = ContentPresenterTemplate.BuildContentPresenterTemplate(
                new ConfirmDeletionDialog
                {
                    DataContext = new FluteDefinitionDeleteViewModel(this, model)
                }
            );

            ShowDialog(deleteTemplate, string.Empty);
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);
            // After the base handler runs, a fresh list control is hosted in a maximized child
            // window. SizeToContent is Manual so the window keeps its size instead of fitting the
            // content.
            var child = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new FluteDefinitionsEditableList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };

            WindowsManager.OpenWindow(child, "Views.MainWindow.Menu.Items.FluteDefinitions.Text");
        }
    }
}
