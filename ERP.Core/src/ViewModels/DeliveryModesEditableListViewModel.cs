/*
 * Drives the paginated list of delivery modes. The constructor wires a filter view model, a query
 * over the context's DeliveryModes that includes the priority combo item, a sorter over five
 * columns and a paginator of 15 rows per page with a display limit of 7 pages, then builds the
 * list through ModelBuilder. Add, Edit and Delete open the add window, the edit window or a
 * confirmation dialog, and each is handed this list. Undocking runs the base behaviour and then
 * opens the same list control in its own maximised child window.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.ViewModels.Dialogs;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Utilities.MathExtensions;
using MindFusion.Diagramming;
using Notification.Wpf;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CrystalDecisions.CrystalReports.Engine;
using Path = System.IO.Path;
using MenuItem = System.Windows.Controls.MenuItem;

namespace ERP.Core.ViewModels
{
    public class DeliveryModesEditableListViewModel : BaseEditableListViewModel<DeliveryModeModel, DeliveryMode>
    {
        public DeliveryModesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The filter view model gets a callback to this list's Filter, so changing the filter
            // re-runs the list query.
            FilterViewModel = new DeliveryModesFilterViewModel(() => this.Filter());
            var includes = new List<string>()
            {
                "PriorityIdComboBoxItem",
            };
            // The include name makes the priority combo item load together with each delivery
            // mode.
            IQueryBuilder<DeliveryMode> queryBuilder = new QueryBuilder<DeliveryMode>(DbContext.DeliveryModes, includes: includes);
            // This default condition is always true, so it lets every delivery mode through.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            var deliveryModeSorterList = new List<SortableField<DeliveryMode>>
            {
                new SortableField<DeliveryMode>(entity => entity.Code),
                new SortableField<DeliveryMode>(entity => entity.Description),
                new SortableField<DeliveryMode>(entity => entity.PriorityId),
                new SortableField<DeliveryMode>(entity => entity.IsDefault),
                new SortableField<DeliveryMode>(entity => entity.IsBlocking),

            };

            Sorter<DeliveryMode> deliveryModeSorter = new Sorter<DeliveryMode>(deliveryModeSorterList);
            Paginator = new Paginator<DeliveryMode>(queryBuilder, pageSize: 15, pagesDisplayLimit: 7, sorter: deliveryModeSorter);
            // ModelBuilder is passed as the factory that turns each loaded entity into a
            // DeliveryModeModel.
            BuildListAsync(ModelBuilder);
        }

        public override DeliveryModeModel ModelBuilder(DeliveryMode entity)
        {
            // This wraps an entity that is already loaded, with no lookup by id.
            return new DeliveryModeModel(entity);
        }

        public override void Add(object param)
        {
            // The add form receives a new, empty DeliveryMode wrapped in a model, along with this
            // list.
            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(
                new ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.AddWindow(
                    new ERP.Core.UserControls.DeliveryModes.DeliveryModeAdd(this, new DeliveryModeModel(new DeliveryMode())), false),
                "DeliveryModes.DeliveryModeAdd.Title.Label");
        }

        public override void Edit(DeliveryModeModel model)
        {
            // The edit form receives only the entity id, not the list's model instance, together
            // with this list.
            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(
                new ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.EditWindow(
                    new ERP.Core.UserControls.DeliveryModes.DeliveryModeEdit(this, model.Entity.Id), false),
                "DeliveryModes.DeliveryModeEdit.Title.Label");
        }

        public override void Delete(DeliveryModeModel model)
        {
            // Deletion goes through a confirmation dialog whose DataContext is a delete view model
            // holding this list and the selected model; the dialog title is empty.
            ShowDialog(UserControls.ApplicationFunctionalities.ContentPresenterTemplate.BuildContentPresenterTemplate(
                new UserControls.Dialogs.ConfirmDeletionDialog() { DataContext = new DeliveryModeDeleteViewModel(this, model) }), string.Empty);
        }
        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);
            // After the base handling, a new instance of the list control opens in a separate
            // child window.
            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(
            new UserControls.ApplicationFunctionalities.Templates.Windows.Child(
                UserControls.ApplicationFunctionalities.ContentPresenterTemplate.BuildContentPresenterTemplate(
                    new ERP.Core.UserControls.DeliveryModes.DeliveryModesEditableList())
            )
            {
                // Manual sizing stops the window from shrinking to fit its content, so it stays
                // maximised.
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            }, "Views.MainWindow.Menu.Items.DeliveryModes.Text");
        }
    }
}
