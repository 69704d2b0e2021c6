/*
 * Builds the filter for the pallet quality-control list in the same way as the pallet filter:
 * predicates over Pallet with localized labels that read one shared
 * PalletQualityControlFilterModel and the mixed search text. Null criteria pass every pallet
 * through. Compared with the pallet filter, this one also searches inbound document numbers and
 * filters by inbound transaction row and quality-control id. It drops the deposit, machine, date
 * and production-order criteria.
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
using ERP.Core.UserControls.PalletsQualityControls;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels.Filters
{
    public class PalletsQualityControlsFilterViewModel : BaseFilterViewModel<PalletModel, Pallet>
    {
        public PalletsQualityControlsFilterViewModel(Action filter) : base(filter)
        {
        }

        #region Methods

        #region Override Methods

        [SuppressMessage("ReSharper", "ObjectCreationAsStatement")]
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            AdvancedFilter = new PalletsQualityControlsAdvancedFilter(this);

            HasCustomFilterableExpression = true;

            // Captured by every predicate below and assigned to FilterModel at the end. Setting a
            // property on FilterModel therefore changes what the predicates match without
            // rebuilding the list.
            var filterModel = new PalletQualityControlFilterModel();

            var producingCustomerTypeYes = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProducingCustomerTypes:Yes");
            // Only the "No" id is compared below. When InStockId equals it the list keeps
            // downloaded pallets, and any other value keeps pallets not yet downloaded.
            var producingCustomerTypeNo = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProducingCustomerTypes:No");

            // Text criteria search the SSCC, the external reference rendered as a string, and the
            // inbound transaction's document number. They compare with MixedFilterString, which is
            // read through this view model at evaluation time. Supplier and customer match either
            // the inbound or the outbound transaction, and customer also the production order.
            // CQControlId selects pallets tied to one quality control, and PaperTypeId keeps
            // products with any paper-type range of that type.
            FilterableFields = new List<FilterableField<Pallet>>
            {
                new FilterableField<Pallet>(pallet => pallet.Sscc.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Pallet.Properties.Sscc.Label")),
                new FilterableField<Pallet>(pallet => pallet.ExternalReference.ToString().Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label")),
                new FilterableField<Pallet>(pallet => pallet.InboundProductTransactionRow.ProductTransaction.DocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label")),
                new FilterableField<Pallet>(pallet => filterModel.InboundProductTransactionRowId == null || (filterModel.InboundProductTransactionRowId != null && pallet.InboundProductTransactionRowId == filterModel.InboundProductTransactionRowId), App.Resources.GetByKey("Entities.Pallet.Properties.InboundProductTransactionRow.Label")),
                new FilterableField<Pallet>(pallet => filterModel.SupplierId == null || pallet.InboundProductTransactionRow.ProductTransaction.SupplierId == filterModel.SupplierId || pallet.OutboundProductTransactionRow.ProductTransaction.SupplierId == filterModel.SupplierId, App.Resources.GetByKey("Views.MainWindow.Menu.Items.Suppliers.Text")),
                new FilterableField<Pallet>(pallet => filterModel.CustomerId == null || pallet.InboundProductTransactionRow.ProductTransaction.CustomerId == filterModel.CustomerId || pallet.OutboundProductTransactionRow.ProductTransaction.CustomerId == filterModel.CustomerId || pallet.ProductionOrderRow.Order.CustomerId == filterModel.CustomerId, App.Resources.GetByKey("Views.MainWindow.Menu.Items.Customers.Text")),
                new FilterableField<Pallet>(pallet => filterModel.CQControlId == null || (filterModel.CQControlId != null && pallet.CQControlId == filterModel.CQControlId), App.Resources.GetByKey("Entities.Pallet.Properties.QualityControl.Label")),
                new FilterableField<Pallet>(pallet => filterModel.ProductGroupId == null || (filterModel.ProductGroupId != null && pallet.Product.ProductGroupId == filterModel.ProductGroupId), App.Resources.GetByKey("Views.MainWindow.Menu.Items.ProductGroups.Text")),
                new FilterableField<Pallet>(pallet => filterModel.ProductId == null || (filterModel.ProductId != null && pallet.ProductId == filterModel.ProductId), App.Resources.GetByKey("Views.MainWindow.Menu.Items.Products.Text")),
                new FilterableField<Pallet>(pallet => pallet.HasBeenDownloaded == (filterModel.InStockId == producingCustomerTypeNo), App.Resources.GetByKey("Entities.Pallet.Properties.InStock.Label")),
                new FilterableField<Pallet>(pallet => filterModel.PaperTypeId == null || (filterModel.PaperTypeId != null && pallet.Product.PaperTypeProductRanges.Any(y => y.PaperTypeId == filterModel.PaperTypeId)), App.Resources.GetByKey("Views.MainWindow.Menu.Items.PaperTypes.Text"))
            };

            FilterModel = filterModel;
        }

        /// <summary>
        /// Empty, so the labels looked up during initialization keep the culture they were created
        /// in.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }

        public override void UpdateFilterableFields()
        {
            // Throws InvalidCastException if FilterModel holds anything other than a
            // PalletQualityControlFilterModel.
            var filterModel = (PalletQualityControlFilterModel)FilterModel;
        }

        #endregion Override Methods

        #region Private Methods
        /// <summary>
        /// Builds a predicate that accepts every pallet regardless of the filter model.
        /// </summary>
        private Expression<Func<Pallet, bool>> _getIsClosedExpression(PalletQualityControlFilterModel filterModel)
        {
            return pallet => true;
        }
        #endregion Private Methods

        #endregion Methods
    }
}
