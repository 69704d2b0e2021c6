/*
 * Builds the pallet list's filter as predicates over Pallet, each paired with a localized label.
 * The predicates take their criteria from one PalletFilterModel instance and from the mixed search
 * text. InitializeViewModel creates the advanced filter control, the filter model and the
 * predicates, then exposes the model through FilterModel. Criteria left null in the model make
 * their predicate pass every pallet, so only the values the user sets narrow the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.Interfaces;
using ERP.Core.Models;

using ERP.Core.Properties;

using ERP.Core.UserControls.Pallets;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels.Filters
{
    public class PalletsFilterViewModel : BaseFilterViewModel<PalletModel, Pallet>
    {
        public PalletsFilterViewModel(Action filter) : base(filter)
        {
        }

        #region Methods

        #region Override Methods

        [SuppressMessage("ReSharper", "ObjectCreationAsStatement")]
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            AdvancedFilter = new PalletsAdvancedFilter(this);

            HasCustomFilterableExpression = true;

            // Every lambda below captures this local rather than reading FilterModel. The local is
            // never reassigned, so the predicates see whatever is later set on this same instance.
            var filterModel = new PalletFilterModel();

            // Only the "No" id is compared below. Pallets with HasBeenDownloaded true match when
            // InStockId equals it, and pallets with HasBeenDownloaded false match for any other
            // InStockId.
            var producingCustomerTypeYes = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProducingCustomerTypes:Yes");
            var producingCustomerTypeNo = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProducingCustomerTypes:No");

            // Id criteria follow "null or equal", so an unset id accepts every pallet. Customer,
            // supplier and machine match through either the inbound or the outbound transaction,
            // and customer also through the production order. The in-stock-on date keeps pallets
            // whose inbound issue date (or document date when that is null) is on or before the
            // date and that have no outbound row or an outbound document date on or after it. For
            // the 10th, inbound on the 5th and outbound on the 12th matches; outbound on the 8th
            // does not.
            FilterableFields = new List<FilterableField<Pallet>>
            {
                new FilterableField<Pallet>(pallet => pallet.Sscc.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Pallet.Properties.Sscc.Label")),
                new FilterableField<Pallet>(pallet => pallet.ExternalReference.ToString().Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label")),
                new FilterableField<Pallet>(pallet => filterModel.CustomerId == null || pallet.InboundProductTransactionRow.ProductTransaction.CustomerId == filterModel.CustomerId || pallet.OutboundProductTransactionRow.ProductTransaction.CustomerId == filterModel.CustomerId || pallet.ProductionOrderRow.Order.CustomerId == filterModel.CustomerId, App.Resources.GetByKey("Views.MainWindow.Menu.Items.Customers.Text")),
                new FilterableField<Pallet>(pallet => filterModel.SupplierId == null || pallet.InboundProductTransactionRow.ProductTransaction.SupplierId == filterModel.SupplierId || pallet.OutboundProductTransactionRow.ProductTransaction.SupplierId == filterModel.SupplierId, App.Resources.GetByKey("Views.MainWindow.Menu.Items.Suppliers.Text")),
                new FilterableField<Pallet>(pallet => filterModel.DepositLocationId == null || (filterModel.DepositLocationId != null && pallet.DepositLocationId == filterModel.DepositLocationId), App.Resources.GetByKey("Views.MainWindow.Menu.Items.DepositLocations.Text")),
                new FilterableField<Pallet>(pallet => filterModel.ProductId == null || (filterModel.ProductId != null && pallet.ProductId == filterModel.ProductId), App.Resources.GetByKey("Views.MainWindow.Menu.Items.Products.Text")),
                new FilterableField<Pallet>(pallet => filterModel.ProductGroupId == null || (filterModel.ProductGroupId != null && pallet.Product.ProductGroupId == filterModel.ProductGroupId), App.Resources.GetByKey("Views.MainWindow.Menu.Items.ProductGroups.Text")),
                new FilterableField<Pallet>(pallet => filterModel.MachineId == null || pallet.InboundProductTransactionRow.ProductTransaction.MachineId == filterModel.MachineId || pallet.OutboundProductTransactionRow.ProductTransaction.MachineId == filterModel.MachineId, App.Resources.GetByKey("Views.MainWindow.Menu.Items.Machines.Text")),
                new FilterableField<Pallet>(pallet => filterModel.Date == null || (pallet.OutboundProductTransactionRowId == null || (pallet.OutboundProductTransactionRowId != null && pallet.OutboundProductTransactionRow.ProductTransaction.DocumentDate >= filterModel.Date)) &&
                                (pallet.InboundProductTransactionRow.ProductTransaction.IssueDate != null ? pallet.InboundProductTransactionRow.ProductTransaction.IssueDate.Value : pallet.InboundProductTransactionRow.ProductTransaction.DocumentDate) <= filterModel.Date, App.Resources.GetByKey("Entities.Pallet.Properties.InStockOn.Label")),
                new FilterableField<Pallet>(pallet => filterModel.ProductionOrderRowId != null && pallet.ProductionOrderRowId == filterModel.ProductionOrderRowId || filterModel.ProductionOrderRowId == null, App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrderRow.Label")),
                new FilterableField<Pallet>(pallet => pallet.HasBeenDownloaded == (filterModel.InStockId == producingCustomerTypeNo), App.Resources.GetByKey("Entities.Pallet.Properties.InStock.Label")),
                new FilterableField<Pallet>(pallet => filterModel.DepositId == null || (filterModel.DepositId != null && pallet.DepositLocation.DepositId == filterModel.DepositId), App.Resources.GetByKey("Views.MainWindow.Menu.Items.Deposits.Text")),
                new FilterableField<Pallet>(pallet => filterModel.PaperTypeId == null || (filterModel.PaperTypeId != null && pallet.Product.PaperTypeProductRanges.Any(y => y.PaperTypeId == filterModel.PaperTypeId)), App.Resources.GetByKey("Views.MainWindow.Menu.Items.PaperTypes.Text"))
            };

            // Exposing the same instance the predicates captured lets edits made through
            // FilterModel change what they match, without rebuilding the list.
            FilterModel = filterModel;
        }

        /// <summary>
        /// Left empty, so labels looked up during initialization are not refreshed when the culture
        /// changes.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// The cast throws InvalidCastException if FilterModel holds anything other than a
        /// PalletFilterModel.
        /// </summary>
        public override void UpdateFilterableFields()
        {
            var filterModel = (PalletFilterModel)FilterModel;
        }

        #endregion Override Methods

        #region Private Methods

        /// <summary>
        /// Returns a predicate that accepts every pallet, whatever the filter model holds.
        /// </summary>
        private Expression<Func<Pallet, bool>> _getIsClosedExpression(PalletFilterModel filterModel)
        {
            return pallet => true;
        }

        #endregion Private Methods

        #endregion Methods
    }
}
