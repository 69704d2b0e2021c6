/*
 * Drives the stock count of a deposit not handled by UDC. The user picks such a deposit and a
 * date, which defaults to today. Building the report runs GetStockPerDeposit for that deposit and
 * date on a worker thread. It then drops the rows whose product belongs to a UDC-handled group and
 * wraps the rest in NoUdcInventoryItem. Once a build completes, the Excel import command re-checks
 * and is enabled only when some rows came back.
 */
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.NoUdcInventory;
using ERP.Core.UserControls.UtilityDynaReport.NoUdcInventory;
using ERP.Core.ViewModels.UtilityDynaReport.NoUdcInventory;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using static ERP.Domain.DatabaseContextManager;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The stock count of a deposit not handled by UDC: one row per product (and production order
    /// row) with its recorded stock at the date, and the counted stock typed in or imported from
    /// Excel beside it.
    /// </summary>
    public class NoUdcInventoryViewModel : BaseUtilityDynaReportViewModel<NoUdcInventoryItem>
    {
        private Dictionary<int, string> _depositsComboItems;
        private int? _depositId;
        private DateTime? _atDate;
        private DelegateCommand _importExcelCommand;

        /// <summary>The active deposits that are not handled by UDC.</summary>
        public Dictionary<int, string> DepositsComboItems => _depositsComboItems ?? (_depositsComboItems = ProductTransactionHelpers.GetUserAvailableDeposits(additionalExpression: x => !x.IsUdcHandled));

        public int? DepositId
        {
            get { return _depositId; }
            set
            {
                _depositId = value;
                NotifyPropertyChanged(nameof(DepositId));
                // Raised so the build command re-checks against the new deposit. ValidateFilter
                // accepts any non-null deposit.
                BuildReportCommand.RaiseCanExecuteChanged();
            }
        }

        public DateTime? AtDate
        {
            get { return _atDate; }
            set
            {
                _atDate = value;
                NotifyPropertyChanged(nameof(AtDate));
            }
        }

        /// <summary>
        /// Items can change without this command hearing of it, so OnCompleted raises the re-check
        /// after each build.
        /// </summary>
        public DelegateCommand ImportExcelCommand => _importExcelCommand ?? (_importExcelCommand = new DelegateCommand(param => ImportExcel(), param => Items.Any()));

        private UserControl _selectableActions;
        public override UserControl SelectableActions
        {
            // Created on first read with this view model as its data context. A value set from
            // outside replaces it and is announced.
            get => _selectableActions ?? (_selectableActions = new NoUdcInventoryReportSelectableActions { DataContext = this });
            set
            {
                _selectableActions = value;
                NotifyPropertyChanged(nameof(SelectableActions));
            }
        }

        public override async Task InitializeViewModel()
        {
            // Only the date gets a default. The deposit stays null, so the filter fails validation
            // until one is chosen.
            AtDate = DateTime.Today;
        }

        public override bool ValidateFilter()
        {
            return DepositId != null;
        }

        public override async Task<List<NoUdcInventoryItem>> GetQueryResults(CancellationToken cancellationToken)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // Only the deposit and date are passed, with every other filter null or false. The
                // token goes to Task.Run, which only stops the work if cancellation comes before
                // it starts; the query itself does not receive it.
                var results = await Task.Run(() => dbContext.GetStockPerDeposit(depotsId: DepositId, productId: null, yearMonth: null, depotsIds: null, productionOrderRowId: null, date: AtDate,
                                                                                depositsId: null, depositsTypesIds: null, isFinishedBeforeShipping: false, isRawMaterial: false, onlyOngoingPurchases: false,
                                                                                filterOngoingSalesOrders: false, filterByManagesStock: false, depotsTypesIds: null).ToList(), cancellationToken);

                // Products of groups handled by UDC are counted by their pallets, not here.
                var productIds = results.Select(x => x.ProductId).Distinct().ToList();
                // One query checks all distinct product ids at once. Example: rows for products 4,
                // 4 and 9, with 9 in a UDC-handled group, leave the two rows of product 4. An
                // empty stock result gives an empty id list, and nothing is dropped.
                var udcProductIds = await dbContext.Products.Where(x => productIds.Contains(x.Id) && x.ProductGroup.IsUdcHandled).Select(x => x.Id).ToListAsync(cancellationToken);

                return results.Where(x => !udcProductIds.Contains(x.ProductId)).Select(x => new NoUdcInventoryItem(x)).ToList();
            }
        }

        public override UserControl GetDynamicList()
        {
            return new NoUdcInventoryReportList { DataContext = this };
        }

        public override Task OnCompleted()
        {
            ImportExcelCommand.RaiseCanExecuteChanged();
            return base.OnCompleted();
        }

        /// <summary>
        /// Opens the Excel import over the rows on screen: their counted stock is taken from the file.
        /// </summary>
        public void ImportExcel()
        {
            // The dialog gets a separate list holding the same item objects, so it can change
            // those items but not which items this report holds. The dialog opens modally over
            // Window.
            var excelToNoUdcInventory = new ExcelToNoUdcInventory();
            ((ExcelToNoUdcInventoryViewModel)excelToNoUdcInventory.DataContext).Items = Items.ToList();
            WindowsManager.OpenWindowDialog(new Child(excelToNoUdcInventory), Window, Properties.Resources.Views_MainWindow_Menu_Items_NoUdcInventory_Text);
        }
    }
}
