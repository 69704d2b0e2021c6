/*
 * Wraps one container in a row that decides whether the container can be managed in the chosen
 * mode and, if it can, adds rows for the other containers that share its product transactions.
 * Parse is the entry point. It raises IsManaging, runs the check for the mode, and only when that
 * check set CanManage does it look up the linked containers and pass each one to the caller's
 * addContainer callback. Eligibility is read through the ErpDatabaseContainer the caller supplies,
 * while the linked rows are loaded from a separate ViewsDbContext that is opened for that call
 * only.
 */
using ERP.Database;
using ERP.Database.Views;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.Entity;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ERP.Core.ViewModels.Containers
{
    public class ContainerManagementItem : BaseViewItem
    {
        #region Private

        private bool _canManage;
        private bool _isManaging;
        private bool _isLinked;

        #endregion

        #region Public

        public bool CanManage
        {
            get => _canManage;
            // The field assignment and the change notification both go through the dispatcher of
            // the calling thread; IsManaging and IsLinked below follow the same pattern.
            set { Dispatcher.CurrentDispatcher.Invoke(() => { _canManage = value; NotifyPropertyChanged(nameof(CanManage)); }); }
        }

        public bool IsManaging
        {
            get => _isManaging;
            set { Dispatcher.CurrentDispatcher.Invoke(() => { _isManaging = value; NotifyPropertyChanged(nameof(IsManaging)); }); }
        }

        public bool IsLinked
        {
            get => _isLinked;
            set { Dispatcher.CurrentDispatcher.Invoke(() => { _isLinked = value; NotifyPropertyChanged(nameof(IsLinked)); }); }
        }

        public ContainerItem Container { get; set; }

        /// <summary>
        /// In this code it is set only on rows created by _addMissingContainer, where it points
        /// back to the container whose product transactions led to them.
        /// </summary>
        public ContainerItem LinkedContainer { get; set; }

        /// <summary>
        /// The Return mode runs no check, so CanManage keeps the value it already had and no linked
        /// rows are added. IsManaging stays true for the whole awaited sequence.
        /// </summary>
        public async Task Parse(CancellationToken _currentCancellationToken, ContainerManagementMode mode, ErpDatabaseContainer dbContext, Action<ContainerManagementItem> addContainer)
        {
            IsManaging = true;
            switch (mode)
            {
                case ContainerManagementMode.Transfer:
                    await _checkTransfer(_currentCancellationToken, dbContext);
                    if (CanManage)
                        await _addMissingContainer(_currentCancellationToken, dbContext, addContainer);
                    break;
                case ContainerManagementMode.Open:
                    await _checkOpen(_currentCancellationToken, dbContext);
                    if (CanManage)
                        await _addMissingContainer(_currentCancellationToken, dbContext, addContainer);
                    break;
                case ContainerManagementMode.Return:
                    break;
            }
            IsManaging = false;
        }

        private async Task _checkTransfer(CancellationToken _currentCancellationToken, ErpDatabaseContainer dbContext)
        {
            // FirstOrDefaultAsync yields false when no deposit matches ActualDepositId. A closed
            // container in an unknown deposit therefore still counts as manageable, but one in a
            // deposit with IsUdcHandled set never does.
            bool isInDepositUdcHandled = await dbContext.Deposits.Where(x => x.Id == Container.ActualDepositId).Select(x => x.IsUdcHandled).FirstOrDefaultAsync(_currentCancellationToken);

            CanManage = Container.IsClosed && !isInDepositUdcHandled;
        }

        private async Task _checkOpen(CancellationToken _currentCancellationToken, ErpDatabaseContainer dbContext)
        {
            // Open mode applies the same rule as _checkTransfer: the container must be closed and
            // its current deposit must not have IsUdcHandled set.
            bool isInDepositUdcHandled = await dbContext.Deposits.Where(x => x.Id == Container.ActualDepositId).Select(x => x.IsUdcHandled).FirstOrDefaultAsync(_currentCancellationToken);

            CanManage = Container.IsClosed && !isInDepositUdcHandled;
        }

        private async Task _addMissingContainer(CancellationToken _currentCancellationToken, ErpDatabaseContainer dbContext, Action<ContainerManagementItem> addContainer)
        {
            // First step: the ids of every non-deleted product transaction this container belongs
            // to. Distinct keeps a transaction listed once even if the container is linked to it
            // more than once.
            List<int> productTransactionIds = await dbContext.ProductTransactionsContainers
                .Where(x => x.ContainerId == Container.Id && !x.IsDeleted)
                .Select(x => x.ProductTransactionId)
                .Distinct()
                .ToListAsync(_currentCancellationToken);

            // Second step: every container on those transactions, this container included. For
            // example, if container 5 sits on transaction 10 together with container 7, the result
            // is [5, 7].
            List<int> containerIds = await dbContext.ProductTransactionsContainers
                .Where(x => productTransactionIds.Contains(x.ProductTransactionId) && !x.IsDeleted)
                .Select(x => x.ContainerId)
                .ToListAsync(_currentCancellationToken);

            // A count of one means the container is alone on its transactions, so there is nothing
            // to add. In the example above, the count of 2 goes on to load both 5 and 7.
            if (containerIds.Count > 1)
            {
                using (ViewsDbContext viewsDbContext = new ViewsDbContext(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
                {
                    List<ContainerItem> containersItemNotLinked = await viewsDbContext.ContainersEditableList
                        .Where(x => containerIds.Contains(x.Id))
                        .ToListAsync(_currentCancellationToken);

                    foreach (ContainerItem item in containersItemNotLinked)
                    {
                        // Each new row is created as already manageable and linked, so it skips
                        // Parse's checks. LinkedContainer records the container whose lookup
                        // produced the row.
                        addContainer.Invoke(new ContainerManagementItem
                        {
                            Container = item,
                            CanManage = true,
                            IsLinked = true,
                            LinkedContainer = Container
                        });
                    }
                }
            }
        }

        #endregion
    }
}
