/*
 * Drives the paged, sortable list of measure units and opens the add, edit, delete and undocked
 * windows for it. The constructor sets the filter view model, a query over all measure units, a
 * three-field sorter and the paginator, then starts building rows through ModelBuilder. Edit
 * passes only the unit's id, while Add starts from an empty MeasureUnit.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Components;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.MeasureUnits;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Extensions;
using Humanizer;

namespace ERP.Core.ViewModels
{
    public class MeasureUnitsEditableListViewModel : BaseEditableListViewModel<MeasureUnitModel, MeasureUnit>
    {
        public MeasureUnitsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            FilterViewModel = new MeasureUnitsFilterViewModel(Filter);

            var queryBuilder = new QueryBuilder<MeasureUnit>(DbContext.MeasureUnits);

            // An always-true condition, so every measure unit is queried by default.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            var sorters = new List<SortableField<MeasureUnit>>
            {
                new SortableField<MeasureUnit>(entity => entity.Code),
                new SortableField<MeasureUnit>(entity => entity.ExternalCode),
                new SortableField<MeasureUnit>(entity => entity.Description, 1),
            };

            var sorter = new Sorter<MeasureUnit>(sorters);

            // The paginator is assigned before the list build starts below.
            Paginator = new Paginator<MeasureUnit>(queryBuilder, sorter: sorter);

            BuildListAsync(ModelBuilder);
        }

        public override MeasureUnitModel ModelBuilder(MeasureUnit entity) => new MeasureUnitModel(entity);

        public override void Add(object param)
        {
            var addTitle = "MeasureUnits.MeasureUnitAdd.Title.Label";

            // The add screen receives a new, empty MeasureUnit wrapped in a model.
            var entityViewModel = new MeasureUnitAdd(this, new MeasureUnitModel(new MeasureUnit()));

            var addWindow = new AddWindow(entityViewModel);

            WindowsManager.OpenWindow(addWindow, addTitle);
        }

        public override void Edit(MeasureUnitModel model)
        {
            var editTitle = "MeasureUnits.MeasureUnitAdd.Title.Label";

            // The edit screen gets only the id.
            var entityViewModel = new MeasureUnitEdit(this, model.Entity.Id);

            var editWindow = new EditWindow(entityViewModel);

            WindowsManager.OpenWindow(editWindow, editTitle);
        }
        public override void Delete(MeasureUnitModel model)
        {
            // A confirmation dialog holds the delete view model for this row. Its view model
            // refreshes the list after deleting.
            var deleteTemplate = ContentPresenterTemplate.BuildContentPresenterTemplate(
                new ConfirmDeletionDialog
                {
                    DataContext = new MeasureUnitDeleteViewModel(this, model)
                }
            );

            ShowDialog(deleteTemplate, string.Empty);
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);
            // After the base handler, a new list control opens in a maximized child window.
            // SizeToContent is Manual so the window does not shrink to its content.
            var child = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new MeasureUnitsEditableList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };

            WindowsManager.OpenWindow(child, "Views.MainWindow.Menu.Items.MeasureUnits.Text");
        }
    }
}
