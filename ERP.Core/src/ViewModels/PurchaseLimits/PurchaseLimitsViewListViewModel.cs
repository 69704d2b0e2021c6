/*
 * Lists purchase limits, opens add and edit windows for them and, on request, fills each listed
 * limit with its user's current spending figures. The constructor ties the export view model to
 * ItemsCollection and builds the list at once. The filter receives BuildList as its rebuild
 * callback. The current-situation command is enabled only while no list is loading, and the build
 * start and completion hooks re-raise its CanExecuteChanged. That command updates rows already in
 * ItemsCollection in place and never adds or removes rows.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PurchaseLimits;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.Interfaces;
using ERP.Database;
using ERP.Database.Views;
using ERP.Core.Helpers;
using ERP.Domain.Helpers;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using ERP.Core.UserControls.ApplicationFunctionalities;

namespace ERP.Core.ViewModels.PurchaseLimits
{
    public class PurchaseLimitsViewListViewModel : BaseViewListViewModel<PurchaseLimitItem>
    {
        private DelegateCommand _getCurrentSituationCommand;
        public DelegateCommand GetCurrentSituationCommand
        {
            get
            {
                if (_getCurrentSituationCommand == null)
                {
                    // Created once on first read. Its enabled state comes from
                    // CanGetCurrentSituation, which is re-queried only when RaiseCanExecuteChanged
                    // is called.
                    _getCurrentSituationCommand = new DelegateCommand(
                        param => GetCurrentSituation(),
                        param => CanGetCurrentSituation());
                }

                return _getCurrentSituationCommand;
            }
        }

        private UserControl _editableListActions = null;
        public override UserControl EditableListActions
        {
            get
            {
                if (_editableListActions == null)
                {
                    _editableListActions = new PurchaseLimitsViewListActions();
                }

                return _editableListActions;
            }
        }

        public PurchaseLimitsViewFilterViewModel _purchaseLimitsViewFilterViewModel = null;
        public override BaseViewFilterViewModel<PurchaseLimitItem> FilterViewModel
        {
            get
            {
                if (_purchaseLimitsViewFilterViewModel == null)
                {
                    // BuildList is the callback the filter uses to rebuild the list. The filter is
                    // created on first read and reused afterwards.
                    _purchaseLimitsViewFilterViewModel = new PurchaseLimitsViewFilterViewModel(BuildList);
                }

                return _purchaseLimitsViewFilterViewModel;
            }
        }

        public PurchaseLimitsViewListViewModel() : base()
        {
            // The export view model is given the same ItemsCollection instance that BuildList
            // fills, and it is set before the first build runs.
            BaseViewExportViewModel = new PurchaseLimitsViewExportViewModel(ItemsCollection);

            BuildList();
        }

        public override void Add(object param)
        {
            // A new PurchaseLimit wrapped in a PurchaseLimitModel is the starting state of the add
            // form. The title key is built from the control name, giving
            // "PurchaseLimit.PurchaseLimitAdd.Title.Label".
            WindowsManager.OpenWindow(new AddWindow(new PurchaseLimitAdd(new Models.PurchaseLimitModel(new PurchaseLimit())), false), $"PurchaseLimit.{nameof(PurchaseLimitAdd)}.Title.Label");
        }

        public override void Edit(PurchaseLimitItem viewItem)
        {
            // Only the row's Id is passed, so the edit control works from that key rather than
            // from the list row. The title key becomes
            // "PurchaseLimit.PurchaseLimitEdit.Title.Label".
            WindowsManager.OpenWindow(new EditWindow(new PurchaseLimitEdit(viewItem.Id), false), $"PurchaseLimit.{nameof(PurchaseLimitEdit)}.Title.Label");
        }

        public override Task OnBuildListStarted(CancellationToken currentCancellationToken)
        {
            // The command's state is refreshed at the start and the end of every build so that
            // CanGetCurrentSituation, which reads IsLoading, is re-evaluated. The base handler
            // still runs afterwards.
            GetCurrentSituationCommand.RaiseCanExecuteChanged();
            return base.OnBuildListStarted(currentCancellationToken);
        }

        public override Task OnBuildListCompleted(IQueryable<PurchaseLimitItem> usedQuery, CancellationToken currentCancellationToken)
        {
            GetCurrentSituationCommand.RaiseCanExecuteChanged();
            return base.OnBuildListCompleted(usedQuery, currentCancellationToken);
        }

        private bool CanGetCurrentSituation()
        {
            return !IsLoading;
        }

        private async Task GetCurrentSituation()
        {
            // Rows are grouped by UserId so the helper is called once per user, not once per row.
            // For example, rows for users 7, 7 and 9 make two calls. Users are handled one after
            // another, each awaited in turn.
            foreach (var userItems in ItemsCollection.GroupBy(x => x.UserId))
            {
                foreach (GetUserCurrentSituation_Result current in await PurchaseValidationHelper.GetCurrentSituation(userItems.Key))
                {
                    // Each result is matched to a listed row by PurchaseLimitId. Results for
                    // limits not in ItemsCollection are skipped, and if several rows share an Id,
                    // only the first is updated.
                    PurchaseLimitItem item = ItemsCollection
                        .Where(x => x.Id == current.PurchaseLimitId)
                        .FirstOrDefault();

                    if (item != null)
                    {
                        // The nine figures are copied onto the existing row object, so the row
                        // keeps its position in ItemsCollection.
                        item.AccountedAmount = current.AccountedAmount;
                        item.AccountedDocumentsNumber = current.AccountedDocumentsNumber;
                        item.AccountedPercentage = current.AccountedPercentage;
                        item.NotAccountedAmount = current.NotAccountedAmount;
                        item.NotAccountedDocumentsNumber = current.NotAccountedDocumentsNumber;
                        item.NotAccountedPercentage = current.NotAccountedPercentage;
                        item.TotalAmount = current.TotalAmount;
                        item.TotalDocuments = current.TotalDocuments;
                        item.TotalPercentage = current.TotalPercentage;
                    }
                }
            }
        }
    }
}
