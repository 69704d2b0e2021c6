/*
 * Holds two view models for system statuses. SystemStatusEditableListViewModel builds the paged,
 * sortable list over the SystemStatus set, eagerly loading BomStatus. Its Add, Edit, Delete and
 * Undock actions open the matching windows and dialogs. SystemStatusEditViewModel loads one status
 * by Id, exposes the same BOM status combo items as the add view model, and saves the same way. On
 * success it refreshes the owning list and queues a message.
 */
namespace ERP.Core.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;

    using ERP.Core.Interfaces.ViewModels.Lists;
    using ERP.Core.Models;
    using ERP.Core.UserControls.ApplicationFunctionalities;
    using ERP.Core.UserControls.Dialogs;
    using ERP.Core.UserControls.SystemStatus;
    using ERP.Database;
    using ERP.Domain.Components.Queries;
    using ERP.Domain.Components.Sorter;
    using ERP.Domain.Interfaces.Queries;

    public class SystemStatusEditableListViewModel : BaseEditableListViewModel<SystemStatusModel, SystemStatus>
    {
        public SystemStatusEditableListViewModel(bool shouldPaginate = true)
            : base(shouldPaginate)
        {
            // The method group Filter is passed directly, so the filter view model's callback
            // re-runs this list's query.
            this.FilterViewModel = new SystemStatusFilterViewModel(Filter);

            IQueryBuilder<SystemStatus> queryBuilder = new QueryBuilder<SystemStatus>(
                this.DbContext.SystemStatus,
                null,
                null,
                null,
            new List<string>() { nameof(SystemStatus.BomStatus) });

            // The always-true predicate leaves the default query unrestricted.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            var defaultPropertyToSort = new List<SortableField<SystemStatus>>()
                                            {
                                                new SortableField<SystemStatus>(entity => entity.Code),
                                                new SortableField<SystemStatus>(entity => entity.Description, direction: 1),
                                                new SortableField<SystemStatus>(entity => entity.IsAvailable),
                                                new SortableField<SystemStatus>(entity => entity.IsDefault),
                                                new SortableField<SystemStatus>(entity => entity.BomStatus.Description),
                                                new SortableField<SystemStatus>(entity => entity.ShouldNotify),
                                            };

            var sorter = new Sorter<SystemStatus>(defaultPropertyToSort);

            this.Paginator = new Domain.Components.Paginator.Paginator<SystemStatus>(
                queryBuilder,
                15,
                7,
                sorter);

            // Construction ends by building the list through BuildListAsync with ModelBuilder,
            // where the supplier list calls Filter instead.
            this.BuildListAsync(this.ModelBuilder);
        }

        public override SystemStatusModel ModelBuilder(SystemStatus entity)
        {
            return new SystemStatusModel(entity);
        }

        public override void Add(object param)
        {
            // This add window keeps its default size and state, since no properties are set on it
            // as they are in UndockEditableList.
            WindowsManager.OpenWindow(
                new UserControls.ApplicationFunctionalities.Templates.Windows.AddWindow(
                                   new UserControls.SystemStatus.SystemStatusAdd(this, new SystemStatusModel(new SystemStatus()))),
                "SystemStatus.SystemStatusAdd.Title.Label");
        }

        public override void Edit(SystemStatusModel model)
        {
            // Only the entity Id is passed, and the edit view model reloads the status from it.
            WindowsManager.OpenWindow(
                new UserControls.ApplicationFunctionalities.Templates.Windows.EditWindow(
                                   new UserControls.SystemStatus.SystemStatusEdit(this, model.Entity.Id)),
                "SystemStatus.SystemStatusEdit.Title.Label");
        }

        public override void Delete(SystemStatusModel model)
        {
            // Deletion goes through a confirmation dialog whose DataContext holds this list, so
            // the delete view model can refresh it afterwards.
            this.ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new SystemStatusDeleteViewModel(this, model) }));
        }

        public override void UndockEditableList(object param)
        {
            // The base undock step runs before the list is reopened in a maximized child window.
            base.UndockEditableList(param);

            WindowsManager.OpenWindow(
                new UserControls.ApplicationFunctionalities.Templates.Windows.Child(
                    ContentPresenterTemplate.BuildContentPresenterTemplate(
                        new UserControls.SystemStatus.SystemStatusEditableList()))
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual
                }, "Views.MainWindow.Menu.Items.SystemStatus.Text");
        }
    }

    public class SystemStatusEditViewModel
        : BaseEditViewModel<SystemStatusModel, SystemStatus>
    {
        /// <summary>
        /// Filled on first read of BomStatusComboItems and reused after that.
        /// </summary>
        private Dictionary<int, string> _bomStatusComboItems;

        public Dictionary<int, string> BomStatusComboItems
        {
            get
            {
                if (this._bomStatusComboItems == null)
                {
                    using (BomStatusModel bomStatus = new BomStatusModel())
                    {
                        // Non-deleted BOM statuses keyed by Id, shown as "Code - Description".
                        this._bomStatusComboItems = bomStatus.GetEntities(entity => !entity.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return this._bomStatusComboItems;
            }
        }

        public SystemStatusEditViewModel(IEditableListViewModel<SystemStatusModel, SystemStatus> editableListViewModel, int systemStatusId)
            : base(editableListViewModel, systemStatusId)
        {
            // The model is loaded from the Id through this view model's DbContext, the same
            // context SaveAsync later passes to Save. InitializeViewModel is called only after
            // Model is assigned.
            this.Model = new SystemStatusModel(systemStatusId, this.DbContext);
            this.InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            // Save returning null marks a failure.
            SystemStatus savedSystemStatus = this.Model.Save(this.DbContext);

            if (savedSystemStatus != null)
            {
                // On success the owning list is re-filtered before the confirmation message is
                // queued.
                this.SourceEditableListViewModel.Filter();
                this.Window.Dispatcher.Invoke(
                    () =>
                        {
                            this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                        });

                return true;
            }
            else
            {
                // On failure the list is left as it was and only an error message is queued,
                // through the window's dispatcher.
                this.Window.Dispatcher.Invoke(
                    () =>
                        {
                            this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                        });

                return false;
            }
        }

        public override async Task CancelAsync()
        {
            // The dialog is closed through the application dispatcher.
            Application.Current.Dispatcher.Invoke(() => { this.CloseDialog(); });
        }
    }
}
