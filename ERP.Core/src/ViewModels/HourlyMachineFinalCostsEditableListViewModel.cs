/*
 * Lists hourly machine final cost records in a paged, sortable and filterable view, and opens the
 * add, edit, delete and undocked windows for them. The constructor wires the filter view model to
 * Filter and sets up sorting on the machine's code and description. It then builds a paginator
 * over the context's HourlyMachineFinalCosts set and starts loading the list. A duplicate command
 * copies a January record's costs to February through December for the same machine and year. Its
 * availability is checked against the database again on each validation tick, and the list is
 * rebuilt after a successful save.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.HourlyMachineFinalCosts;
using ERP.Core.ViewModels.HourlyMachineFinalCosts;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class HourlyMachineFinalCostsEditableListViewModel : BaseEditableListViewModel<HourlyMachineFinalCostModel, HourlyMachineFinalCost>
    {
        public HourlyMachineFinalCostsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The callback runs this list's Filter whenever the filter view model invokes its
            // action.
            FilterViewModel = new HourlyMachineFinalCosts.HourlyMachineFinalCostsFilterViewModel(() => Filter());

            // Sorting
            var sortableFields = new List<SortableField<HourlyMachineFinalCost>>()
            {
                new SortableField<HourlyMachineFinalCost>(Entity => Entity.Machine.Code),
                new SortableField<HourlyMachineFinalCost>(Entity => Entity.Machine.Description)
            };

            var sorter = new Sorter<HourlyMachineFinalCost>(sortableFields);
            IQueryBuilder<HourlyMachineFinalCost> queryBuilder = new QueryBuilder<HourlyMachineFinalCost>(DbContext.HourlyMachineFinalCosts);

            // This default condition is always true, so the base query keeps every row of the set
            // before any filter applies.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            Paginator = new Paginator<HourlyMachineFinalCost>(queryBuilder, 15, 7, sorter);
            // The load is started without being awaited, so the constructor returns before the
            // list is filled.
            BuildListAsync(ModelBuilder);
        }

        public override HourlyMachineFinalCostModel ModelBuilder(HourlyMachineFinalCost entity) => new HourlyMachineFinalCostModel(entity);

        public override void Add(object param)
        {
            // A new record starts from an empty entity wrapped in a model and shown in an add
            // window.
            WindowsManager.OpenWindow(
                new AddWindow(new HourlyMachineFinalCostAdd(this, new HourlyMachineFinalCostModel(new HourlyMachineFinalCost()))), "HourlyMachineFinalCosts.HourlyMachineFinalCostAdd.Title.Label"
            );
        }

        public override void Edit(HourlyMachineFinalCostModel model)
        {
            // Only the id is passed, so the edit view model loads its own copy of the record
            // instead of reusing this list's model.
            WindowsManager.OpenWindow(
                new EditWindow(new HourlyMachineFinalCostEdit(this, model.Entity.Id)), "HourlyMachineFinalCosts.HourlyMachineFinalCostEdit.Title.Label"
            );
        }

        public override void Delete(HourlyMachineFinalCostModel model)
        {
            // Deletion goes through a confirmation dialog, and its view model receives this list
            // and the chosen model.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(
                new ConfirmDeletionDialog
                {
                    DataContext = new HourlyMachineFinalCostDeleteViewModel(this, model)
                })
            );
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);

            // After the base undock step, a fresh list control opens in a maximized child window
            // that is sized manually.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new HourlyMachineFinalCostsEditableList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            }, "Views.MainWindow.Menu.Items.HourlyMachineFinalCosts.Text");
        }

        private DelegateCommand _duplicateCostOverYearCommand;
        public DelegateCommand DuplicateCostOverYearCommand
        {
            get
            {
                // The command is created on first read. A parameter that is not a
                // HourlyMachineFinalCostModel becomes null, and CanDuplicateCostOverYear then
                // returns false.
                _duplicateCostOverYearCommand ??= new DelegateCommand(param => DuplicateCostOverYear(param as HourlyMachineFinalCostModel), param => CanDuplicateCostOverYear(param as HourlyMachineFinalCostModel));
                return _duplicateCostOverYearCommand;
            }
        }

        public bool CanDuplicateCostOverYear(HourlyMachineFinalCostModel hourlyMachineFinalCostModel)
        {
            // Only January records qualify. Any non-deleted record for the same machine and year
            // in another month disables the command, so duplication is offered only while January
            // is the only month stored for that pair.
            if (hourlyMachineFinalCostModel != null && hourlyMachineFinalCostModel.Entity.Month == 1)
            {
                // A separate short-lived context on the selected connection string is used, so the
                // check reads the database rather than the list's tracked entities.
                using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return !dbContext.HourlyMachineFinalCosts.Where(x =>
                        !x.IsDeleted &&
                        x.MachineId == hourlyMachineFinalCostModel.Entity.MachineId &&
                        x.Year == hourlyMachineFinalCostModel.Entity.Year &&
                        x.Month != 1).Any();
                }
            }

            return false;
        }

        public async void DuplicateCostOverYear(HourlyMachineFinalCostModel hourlyMachineFinalCostModel)
        {
            if (await UserControls.ApplicationFunctionalities.DialogsManager.PromptYesNoDialog(Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow, App.Resources.GetByKey("HourlyMachineFinalCosts.MultiplyCostAllOverYear.Title.Label"), ""))
            {
                using var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // The month is pre-incremented inside the loop, so the first new record gets 2.
                // The loop stops after the record with 12, which adds eleven rows, one for each
                // month from February to December.
                int month = 1;

                do
                {
                    HourlyMachineFinalCost hourlyMachineFinalCost = new()
                    {
                        MachineId = hourlyMachineFinalCostModel.Entity.MachineId,
                        Year = hourlyMachineFinalCostModel.Entity.Year,
                        Month = ++month,
                        AmortizationCost = hourlyMachineFinalCostModel.Entity.AmortizationCost,
                        VariableCost = hourlyMachineFinalCostModel.Entity.VariableCost,
                        FixCost = hourlyMachineFinalCostModel.Entity.FixCost
                    };

                    dbContext.HourlyMachineFinalCosts.Add(hourlyMachineFinalCost);
                }
                while (month != 12);

                // SaveChanges returns the number of rows written, and zero is reported as a save
                // error.
                int result = dbContext.SaveChanges();

                if (result > 0)
                {
                    NotificationAlertManager.Send("", App.Resources.GetByKey("Default.Messages.Save.Label"), Notification.Wpf.NotificationType.Success);
                    // The list is rebuilt so the newly added months appear.
                    BuildListAsync(ModelBuilder);
                }
                else
                {
                    NotificationAlertManager.Send("", App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"), Notification.Wpf.NotificationType.Error);
                }
            }
        }

        public override System.Threading.Tasks.Task OnValidationTickElapsed()
        {
            // CanDuplicateCostOverYear is evaluated again on every tick, so the command follows
            // records added or removed since the last check.
            DuplicateCostOverYearCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }
    }
}
