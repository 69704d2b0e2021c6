/*
 * Builds the filter set for searching product transaction rows. InitializeViewModel creates the
 * advanced filter on the UI thread and then builds one LINQ predicate per filter. Each predicate
 * reads a single ProductTransactionRowFilterModel instance, which is finally stored in
 * FilterModel, so whatever is written into that model is what the predicates test when the query
 * runs. A null or zero id in the filter model leaves that field unrestricted. An application
 * setting decides whether the date range is checked against transport or document date.
 */
namespace ERP.Core.ViewModels
{
    using ERP.Core.Models;
    using ERP.Core.UserControls.DynaProductTransactionRows;
    using ERP.Database;
    using ERP.Domain.Extensions;
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Controls;

    public class DynaProductTransactionRowsFilterViewModel : BaseFilterViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        public DynaProductTransactionRowsFilterViewModel(Action filter) : base(filter)
        {
        }

        /// <summary>
        /// Função utilizada para inicializar os filtros.
        /// </summary>
        /// <param name="shouldLoadAdvancedFilters"></param>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Dispatcher.Invoke blocks until the UI thread has created the advanced filter, so
            // AdvancedFilter is set before this method goes on.
            Application.Current.Dispatcher.Invoke(() =>
            {
                AdvancedFilter = new DynaProductTransactionRowsAdvancedFilter(this);
            });

            // Every predicate below closes over this one instance, which FilterModel also receives
            // at the end.
            ProductTransactionRowFilterModel filterModel = new ProductTransactionRowFilterModel();

            #region Inicialização dos filtros

            // When true, a row's date is its transaction's TransportDateTime if that is set, and
            // DocumentDate otherwise.
            bool shouldUseTransportTime = ERP.Domain.Components.AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime");

            FilterableField<ProductTransactionRow> filterableFieldStartDate = null;
            FilterableField<ProductTransactionRow> filterableFieldEndDate = null;

            if (shouldUseTransportTime)
            {
                // Both sides are cut to midnight with DbFunctions.TruncateTime, so the time of day
                // is ignored: a transport at 15:00 still passes an end date set to 10:00 of the
                // same day. TruncateTime can only be translated by Entity Framework, so these
                // predicates must run inside a database query.
                filterableFieldStartDate = new FilterableField<ProductTransactionRow>(x => (filterModel.StartDate == null) || (filterModel.StartDate != null && (x.ProductTransaction.TransportDateTime != null ? DbFunctions.TruncateTime(x.ProductTransaction.TransportDateTime) >= DbFunctions.TruncateTime(filterModel.StartDate) : DbFunctions.TruncateTime(x.ProductTransaction.DocumentDate) >= DbFunctions.TruncateTime(filterModel.StartDate))), App.Resources.GetByKey("Entities.Default.Properties.From.Label"), true, true);
                filterableFieldEndDate = new FilterableField<ProductTransactionRow>(x => (filterModel.EndDate == null) || (filterModel.EndDate != null && (x.ProductTransaction.TransportDateTime != null ? DbFunctions.TruncateTime(x.ProductTransaction.TransportDateTime) <= DbFunctions.TruncateTime(filterModel.EndDate) : DbFunctions.TruncateTime(x.ProductTransaction.DocumentDate) <= DbFunctions.TruncateTime(filterModel.EndDate))), App.Resources.GetByKey("Entities.Default.Properties.To.Label"), true, true);
            }
            else
            {
                // Here DocumentDate is compared with the full date and time, so an end date at
                // midnight excludes documents timed later that same day.
                filterableFieldStartDate = new FilterableField<ProductTransactionRow>(x => (filterModel.StartDate == null || x.ProductTransaction.DocumentDate >= filterModel.StartDate), App.Resources.GetByKey("Entities.Default.Properties.From.Label"), true, true);
                filterableFieldEndDate = new FilterableField<ProductTransactionRow>(x => (filterModel.EndDate == null || x.ProductTransaction.DocumentDate <= filterModel.EndDate), App.Resources.GetByKey("Entities.Default.Properties.To.Label"), true, true);
            }

            // The deposit type and deposit filters match either the transaction's Deposit or its
            // HolderDeposit. Purchase, production and sales orders are reached through the row's
            // PurchaseOrderRow, ProductionOrderRow and Delivery.SalesOrderRow. The document number
            // filter reads MixedFilterString rather than the filter model and uses Contains, so a
            // partial number matches.
            FilterableFields = new List<FilterableField<ProductTransactionRow>>()
            {
                new FilterableField<ProductTransactionRow>(x => (filterModel.DepositTypeId == null || filterModel.DepositTypeId == 0 ) || (( filterModel.DepositTypeId != null && filterModel.DepositTypeId != 0 ) &&
                                                                           ( x.ProductTransaction.Deposit.DepositTypeId == filterModel.DepositTypeId
                                                                           || x.ProductTransaction.HolderDeposit.DepositTypeId == filterModel.DepositTypeId )), App.Resources.GetByKey("Entities.Deposit.Properties.DepositType.Label"), true, true),
                new FilterableField<ProductTransactionRow>(x => (filterModel.DepositId == null || filterModel.DepositId == 0) || ((filterModel.DepositId != null && filterModel.DepositId != 0) &&
                                                                           (x.ProductTransaction.DepositId == filterModel.DepositId 
                                                                           || x.ProductTransaction.HolderDepositId == filterModel.DepositId)), App.Resources.GetByKey("Views.MainWindow.Menu.Items.Deposits.Text"), true, true),
                filterableFieldStartDate,
                filterableFieldEndDate,
                new FilterableField<ProductTransactionRow>(x => (x.ProductTransaction.DocumentNumber.Contains(MixedFilterString)), App.Resources.GetByKey("Entities.Order.Properties.DocumentNumber.Label"), true, false),
                new FilterableField<ProductTransactionRow>(x => (filterModel.PurchaseOrderId == null || filterModel.PurchaseOrderId == 0 ) || (( filterModel.PurchaseOrderId != null && filterModel.PurchaseOrderId != 0 ) &&
                                                                           ( x.PurchaseOrderRow.PurchaseOrderId == filterModel.PurchaseOrderId)), App.Resources.GetByKey("Entities.PurchaseOrders.Properties.PurchaseOrder.Label"), true, true),
                new FilterableField<ProductTransactionRow>(x => (filterModel.ProductionOrderId == null || filterModel.ProductionOrderId == 0 ) || (( filterModel.ProductionOrderId != null && filterModel.ProductionOrderId != 0 ) &&
                                                                           ( x.ProductionOrderRow.ProductionOrderId == filterModel.ProductionOrderId)), App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrder.Label"), true, true),
                new FilterableField<ProductTransactionRow>(x => (filterModel.SalesOrderId == null || filterModel.SalesOrderId == 0 ) || (( filterModel.SalesOrderId != null && filterModel.SalesOrderId != 0 ) &&
                                                                           ( x.Delivery.SalesOrderRow.SalesOrderId == filterModel.SalesOrderId)), App.Resources.GetByKey("ComboBoxes.TransactionTypeReferences.Items.SalesOrder"), true, true),
                new FilterableField<ProductTransactionRow>(x => (filterModel.ProductId == null || filterModel.ProductId == 0 ) || (( filterModel.ProductId != null && filterModel.ProductId != 0 ) &&
                                                                           ( x.ProductId == filterModel.ProductId)), App.Resources.GetByKey("ComboBoxes.TransactionTypeReferences.Items.SalesOrder"), true, true)
            };

            // This is assigned after the list is built. The predicates already hold filterModel,
            // so later changes to its properties through FilterModel reach them.
            FilterModel = filterModel;

            #endregion
        }

        /// <summary>
        /// Left empty, so a culture change does not rebuild the filters. The labels read from
        /// App.Resources during initialization keep their language.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
        }
    }
}
