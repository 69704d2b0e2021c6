/*
 * Sets up filtering for purchase request lists. It builds filterable fields, each pairing a
 * predicate over PurchaseRequest with a localized label, and a filter model that holds the
 * selected ids. The text fields match MixedFilterString, while the id fields read the filterModel
 * instance, which is then stored in FilterModel and shared with the PurchaseRequestsAdvancedFilter
 * built from this view model. Because the lambdas capture that instance, later changes to its ids
 * are seen the next time the predicates run.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.PurchaseRequests;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace ERP.Core.ViewModels.PurchaseRequests
{
    public class PurchaseRequestsFilterViewModel : BaseFilterViewModel<PurchaseRequestModel, PurchaseRequest>
    {
        /// <summary>
        /// The filter action goes to the base together with true.
        /// </summary>
        public PurchaseRequestsFilterViewModel(System.Action filter) : base(filter, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            HasCustomFilterableExpression = true;
            // Created with null and captured by every id predicate below; it is the same instance
            // assigned to FilterModel at the end.
            PurchaseRequestFilterModel filterModel = new PurchaseRequestFilterModel(null);
            // Each id predicate parses as (entity id equals selected id and selected id is not
            // null) or selected id is null. With no supplier chosen every request passes; with
            // SupplierId 7 only requests whose SupplierId is 7 pass.
            FilterableFields = new List<FilterableField<PurchaseRequest>>
            {
                new FilterableField<PurchaseRequest>(purchaseRequest => purchaseRequest.DeliveryDate.ToString().Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.DeliveryDate.Label", null, (CultureInfo)null), false, false, null),
                
                new FilterableField<PurchaseRequest>(purchaseRequest => purchaseRequest.ProductionOrderRow.Order.DocumentNumber.Contains(MixedFilterString),
                    Properties.Resources.Entities_Order_Properties_DocumentNumber_Label, true, false, null),

                new FilterableField<PurchaseRequest>(purchaseRequest => purchaseRequest.ApplicantUserId == filterModel.ApplicantUserId && filterModel.ApplicantUserId != null || filterModel.ApplicantUserId == null,
                App.Resources.GetByKey("Entities.Requirements.Properties.ApplicantUser.Label", null, (CultureInfo)null), false, true, null),

                new FilterableField<PurchaseRequest>(purchaseRequest => purchaseRequest.GrantingUserId == filterModel.GrantingUserId && filterModel.GrantingUserId != null || filterModel.GrantingUserId == null,
                App.Resources.GetByKey("Entities.Requirements.Properties.GrantingUser.Label", null, (CultureInfo)null), false, true, null),

                new FilterableField<PurchaseRequest>(purchaseRequest => purchaseRequest.Product.ProductGroupId == filterModel.ProductGroupId && filterModel.ProductGroupId != null || filterModel.ProductGroupId == null,
                App.Resources.GetByKey("Views.MainWindow.Menu.Items.ProductGroups.Text", null, (CultureInfo)null), false, true, null),

                new FilterableField<PurchaseRequest>(purchaseRequest => purchaseRequest.StatusId == filterModel.StatusId && filterModel.StatusId != null || filterModel.StatusId == null,
                Properties.Resources.Entities_Default_Properties_Status_Label, true, true, null),

                new FilterableField<PurchaseRequest>(purchaseRequest => purchaseRequest.SupplierId == filterModel.SupplierId && filterModel.SupplierId != null || filterModel.SupplierId == null,
                App.Resources.GetByKey("Entities.Properties.Suppliers.Label", null, (CultureInfo)null), false, true, null),

                new FilterableField<PurchaseRequest>(purchaseRequest => purchaseRequest.ProductId == filterModel.ProductId && filterModel.ProductId != null || filterModel.ProductId == null,
                App.Resources.GetByKey("Entities.Product.Properties.Product.Label", null, (CultureInfo)null), false, true, null),

                new FilterableField<PurchaseRequest>(purchaseRequest => purchaseRequest.MachineId == filterModel.MachineId && filterModel.MachineId != null || filterModel.MachineId == null,
                App.Resources.GetByKey("Entities.Lock.Properties.Machine.Label", null, (CultureInfo)null), false, true, null)
            };
            // Assigned after the field list is built, so FilterModel and the lambdas refer to one
            // object.
            FilterModel = filterModel;
            // The advanced filter control receives this view model, which gives it access to the
            // same FilterModel.
            AdvancedFilter = new PurchaseRequestsAdvancedFilter(this);
        }

        /// <summary>
        /// Empty override: a culture change does no work here.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
