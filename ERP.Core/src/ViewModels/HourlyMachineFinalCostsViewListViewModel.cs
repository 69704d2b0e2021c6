/*
 * Lists hourly machine final costs from the views database, ordered by machine code, with each
 * machine's year rows and their month rows loaded in the same query. Before a machine is added to
 * the shown collection, the filter's year and month values prune its year and month rows in
 * memory. Month-level rows open an edit or read-only window, depending on permissions. A
 * year-level command copies a January cost into months 2 to 12 after a yes/no prompt and then
 * rebuilds the list. The filter view model gets BuildList as its callback, and each validation
 * tick re-checks whether the duplicate command can run.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.HourlyMachineFinalCosts;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.HourlyMachineFinalCosts;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class HourlyMachineFinalCostsViewListViewModel : BaseViewListViewModel<HourlyMachineFinalCostItem>
    {
        #region Fields

        private Interfaces.DelegateCommand _editCommand;
        private Interfaces.DelegateCommand _duplicateCostOverYearCommand;

        private CancellationTokenSource _cancellationTokenSource;

        public HourlyMachineFinalCostsViewFilterViewModel _filterViewModel = null;

        private CancellationToken _currentCancellationToken = CancellationToken.None;

        #endregion

        #region Properties

        public Interfaces.DelegateCommand EditCommand
        {
            get
            {
                // The command is created only while the base reports CanDispose as false;
                // otherwise the getter returns whatever is already stored, which is null if it was
                // never created.
                if (_editCommand == null && !base.CanDispose)
                {
                    // The parameter is cast with as, so any parameter that is not a month-level
                    // item arrives as null and CanEdit turns the command off.
                    _editCommand = new Interfaces.DelegateCommand(param => EditAction(param as HourlyMachineFinalCostByMonthItem), param => CanEdit(param as HourlyMachineFinalCostByMonthItem));
                }

                return _editCommand;
            }
        }

        public Interfaces.DelegateCommand DuplicateCostOverYearCommand
        {
            get
            {
                if (_duplicateCostOverYearCommand == null)
                {
                    // Takes year-level items only; any other parameter becomes null, so
                    // CanDuplicateCostOverYear returns false.
                    _duplicateCostOverYearCommand = new Interfaces.DelegateCommand(param => DuplicateCostOverYear(param as HourlyMachineFinalCostByYearItem), param => CanDuplicateCostOverYear(param as HourlyMachineFinalCostByYearItem));
                }
                return _duplicateCostOverYearCommand;
            }
        }

        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                // A new source is created on the first read, and again on any read after the
                // setter has stored null.
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }

                return _cancellationTokenSource;
            }

            set
            {
                _cancellationTokenSource = value;
            }
        }

        public override BaseViewFilterViewModel<HourlyMachineFinalCostItem> FilterViewModel
        {
            get
            {
                if (_filterViewModel == null)
                {
                    // Passing BuildList lets filter changes rebuild the list; Build later casts
                    // this same instance back to read Year, Month and the field flags.
                    _filterViewModel = new HourlyMachineFinalCostsViewFilterViewModel(BuildList);
                }
                return _filterViewModel;
            }
        }

        #endregion

        //********************************************

        public HourlyMachineFinalCostsViewListViewModel()
        {
            // Loading year rows and their month rows here lets Build prune both levels in memory
            // without further queries.
            DefaultIncludes.Add("HourlyMachineFinalCostByYearItems.HourlyMachineFinalCostByMonthItems");

            // While this entry exists, Build joins it into a dynamic ordering string, so the
            // descending-Id fallback is not used.
            DefaultOrderExpressions.Add(new OrderExpression("MachineCode", OrderMode.ASC));

            BuildList();
        }

        //********************************************

        //********************************************

        #region Methods

        public override void Add(object param)
        {
            // Opens the add window over a model that wraps a new, empty entity.
            WindowsManager.OpenWindow(new AddWindow(new HourlyMachineFinalCostAdd(null, new Models.HourlyMachineFinalCostModel(new HourlyMachineFinalCost()))), "HourlyMachineFinalCosts.HourlyMachineFinalCostAdd.Title.Label");
        }

        public override void Edit(HourlyMachineFinalCostItem viewItem)
        {

        }

        public bool CanEdit(HourlyMachineFinalCostByMonthItem viewItem)
        {
            if (viewItem == null) { return false; }
            return true;
        }

        public void NewEdit(HourlyMachineFinalCostByMonthItem viewItem)
        {
            // Opens the editor for the month row's Id; NewView opens the same control in a
            // ViewWindow.
            WindowsManager.OpenWindow(new EditWindow(new HourlyMachineFinalCostEdit(null, viewItem.Id)), "HourlyMachineFinalCosts.HourlyMachineFinalCostEdit.Title.Label");
        }
        public async Task EditAction(HourlyMachineFinalCostByMonthItem viewItem)
        {
            // Edit permission takes precedence over view permission; with neither permission, the
            // click does nothing.
            if (CanEditPermission) { NewEdit(viewItem); return; }
            if (CanViewPermission) { NewView(viewItem); }
        }
        public void NewView(HourlyMachineFinalCostByMonthItem viewItem)
        {
            WindowsManager.OpenWindow(new ViewWindow(new HourlyMachineFinalCostEdit(null, viewItem.Id)), "HourlyMachineFinalCosts.HourlyMachineFinalCostEdit.Title.Label");
        }

        public override void Undock(object param)
        {
            // Hosts a fresh list control in a separate maximized window that does not size itself
            // to its content.
            Child child = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new HourlyMachineFinalCostsViewList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };

            WindowsManager.OpenWindow(child, "Views.MainWindow.Menu.Items.HourlyMachineFinalCosts.Text");
        }

        /// <summary>
        /// Filters, includes and orders on the database side, pages the result and materializes it,
        /// then prunes year and month rows in memory and adds the remaining machines to
        /// ItemsCollection one at a time.
        /// </summary>
        public override async Task<IQueryable<HourlyMachineFinalCostItem>> Build(CancellationToken currentCancellationToken, Expression<Func<HourlyMachineFinalCostItem, bool>> whereExpression, int skip, int take)
        {
            using (ViewsDbContext dbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                IQueryable<HourlyMachineFinalCostItem> query = dbContext.Set<HourlyMachineFinalCostItem>().Where(whereExpression);

                if (DefaultIncludes.Any())
                {
                    foreach (string include in DefaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                if (DefaultOrderExpressions.Any())
                {
                    // Each OrderExpression's DynamicString is joined with commas into a single
                    // System.Linq.Dynamic.Core ordering, so the first entry sorts first.
                    string orderByExpression = string.Join(", ", DefaultOrderExpressions.Select(x => x.DynamicString));
                    query = query.OrderBy(orderByExpression);
                }
                else
                {
                    query = query.OrderByDescending(x => x.Id);
                }

                // ManageQuery receives the ordered query before paging is applied.
                await ManageQuery(query);

                // A skip or take of zero leaves that step out, so a take of zero loads every
                // matching row.
                if (!skip.IsNullOrZero())
                {
                    query = query.Skip(skip);
                }

                if (!take.IsNullOrZero())
                {
                    query = query.Take(take);
                }

                // Only this call runs the query; the token can cancel it while it is loading.
                List<HourlyMachineFinalCostItem> viewItems = await query.ToListAsync(currentCancellationToken);

                HourlyMachineFinalCostsViewFilterViewModel _filterViewModel = FilterViewModel as HourlyMachineFinalCostsViewFilterViewModel;

                int? year = _filterViewModel.Year;
                // The active flags are read by position, so the filter's field list must keep the
                // year field at index 3 and the month field at index 4.
                bool yearIsActive = _filterViewModel.FilterableFields[3].IsActive;

                int? month = _filterViewModel.Month;
                bool monthIsActive = _filterViewModel.FilterableFields[4].IsActive;

                // The loop runs over a copy because machines are removed from viewItems inside it.
                foreach (HourlyMachineFinalCostItem viewItem in viewItems.ToList())
                {
                    if (!year.IsNullOrZero() && yearIsActive)
                    {
                        // A machine with rows for two years keeps only the row for the chosen
                        // year; a machine with no row for that year is dropped from viewItems.
                        foreach (HourlyMachineFinalCostByYearItem item in viewItem.HourlyMachineFinalCostByYearItems.Where(x => x.Year != year.Value).ToList())
                        {
                            viewItem.HourlyMachineFinalCostByYearItems.Remove(item);
                        }

                        if (!viewItem.HourlyMachineFinalCostByYearItems.Any())
                        {
                            viewItems.Remove(viewItem);
                            continue;
                        }
                    }

                    // Month rows that do not match are removed, and any year row left without
                    // months is removed too, but the machine is still added even when no year rows
                    // remain.
                    if (!month.IsNullOrZero() && monthIsActive)
                    {
                        foreach (HourlyMachineFinalCostByYearItem item in viewItem.HourlyMachineFinalCostByYearItems.ToList())
                        {
                            foreach (HourlyMachineFinalCostByMonthItem item2 in item.HourlyMachineFinalCostByMonthItems.Where(x => x.Month != month.Value).ToList())
                            {
                                item.HourlyMachineFinalCostByMonthItems.Remove(item2);
                            }

                            if (!item.HourlyMachineFinalCostByMonthItems.Any())
                            {
                                viewItem.HourlyMachineFinalCostByYearItems.Remove(item);
                            }
                        }
                    }

                    // Yields between items and checks the token; cancellation throws here, and
                    // machines already added stay in ItemsCollection.
                    await Task.Delay(1, currentCancellationToken);
                    // Machines removed by the year filter never reach this point, so they are not
                    // added.
                    ItemsCollection.Add(viewItem);
                }

                if ((!year.IsNullOrZero() && yearIsActive) || (!month.IsNullOrZero() && monthIsActive))
                {
                    // With an active year or month filter, the total becomes the number of rows
                    // actually shown rather than the count of the unpruned query.
                    TotalElements = ItemsCollection.Count;
                }

                // The caller gets the paged query, not the pruned items, which are already in
                // ItemsCollection.
                return query;
            }
        }

        public bool CanDuplicateCostOverYear(HourlyMachineFinalCostByYearItem hourlyMachineFinalCostByYearItem)
        {
            // Only a January row qualifies, and only while no other non-deleted cost row exists
            // for the same machine and year; the database is queried each time this check runs.
            if (hourlyMachineFinalCostByYearItem != null && hourlyMachineFinalCostByYearItem.Month == 1)
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    bool canHourlyMachineFinalCostByMonthAdd = !dbContext.HourlyMachineFinalCosts.Where(x => !x.IsDeleted && x.MachineId == hourlyMachineFinalCostByYearItem.MachineId && x.Year == hourlyMachineFinalCostByYearItem.Year && x.Month != 1).Any();
                    return canHourlyMachineFinalCostByMonthAdd;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// After a yes answer, reloads the non-deleted cost row for the item's machine, year and
        /// month, and adds one copy of it for each remaining month.
        /// </summary>
        public async void DuplicateCostOverYear(HourlyMachineFinalCostByYearItem hourlyMachineFinalCostByYearItem)
        {
            bool response = await DialogsManager.PromptYesNoDialog(Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow, App.Resources.GetByKey("HourlyMachineFinalCosts.MultiplyCostAllOverYear.Title.Label", null, null), "", MessageDialogStyle.AffirmativeAndNegative);
            if (response)
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    HourlyMachineFinalCost hourlyMachineFinalCost = dbContext.HourlyMachineFinalCosts.Where(x => x.MachineId == hourlyMachineFinalCostByYearItem.MachineId && x.Year == hourlyMachineFinalCostByYearItem.Year && x.Month == hourlyMachineFinalCostByYearItem.Month && !x.IsDeleted).FirstOrDefault();

                    // If the row is gone, for example because it was deleted after the list
                    // loaded, an error is shown and nothing is added.
                    if (hourlyMachineFinalCost == null)
                    {
                        NotificationAlertManager.Send("", App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", null, null), Notification.Wpf.NotificationType.Error);
                        return;
                    }

                    // Range(2, 11) yields months 2 through 12, eleven new rows that copy the
                    // amortization, variable and fixed costs.
                    foreach (int item in Enumerable.Range(2, 11))
                    {
                        HourlyMachineFinalCost newItem = new HourlyMachineFinalCost()
                        {
                            MachineId = hourlyMachineFinalCost.MachineId,
                            Year = hourlyMachineFinalCost.Year,
                            Month = item,
                            AmortizationCost = hourlyMachineFinalCost.AmortizationCost,
                            VariableCost = hourlyMachineFinalCost.VariableCost,
                            FixCost = hourlyMachineFinalCost.FixCost,
                        };

                        dbContext.HourlyMachineFinalCosts.Add(newItem);
                    }

                    // SaveChanges returns the number of written entries, so any positive count
                    // counts as success and triggers a rebuild.
                    int dbResponse = dbContext.SaveChanges();

                    if (dbResponse > 0)
                    {
                        NotificationAlertManager.Send("", App.Resources.GetByKey("Default.Messages.Save.Label", null, null), Notification.Wpf.NotificationType.Success);
                        BuildList();
                    }
                    else
                    {
                        NotificationAlertManager.Send("", App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", null, null), Notification.Wpf.NotificationType.Error);
                    }
                }
            }
        }

        public override async Task OnValidationTickElapsed()
        {
            // Re-raising here makes the duplicate button follow database changes, because its
            // check queries the database on each evaluation.
            DuplicateCostOverYearCommand.RaiseCanExecuteChanged();
            await base.OnValidationTickElapsed();
        }

        #endregion
    }
}
