/*
 * Builds the filter set for the requirements list, where each filterable field is a predicate over
 * Database.Requirement with a display label. The text filters read MixedFilterString. The id
 * filters read a RequirementFilterModel that is created in InitializeViewModel, captured by each
 * id predicate and then exposed as FilterModel, so values later set on FilterModel change what
 * those same predicates match. The advanced filter control is created last and bound to this view
 * model.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.Requirements;
using ERP.Database;
using ERP.Domain.ComboBoxItems;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace ERP.Core.ViewModels.Requirements
{
    public class RequirementsFilterViewModel : BaseFilterViewModel<RequirementModel, Database.Requirement>
    {
        /// <summary>
        /// The filter action goes to the base unchanged. The fields exist only after
        /// InitializeViewModel runs.
        /// </summary>
        public RequirementsFilterViewModel(Action filter) : base(filter)
        {
        }

        #region Logic

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            HasCustomFilterableExpression = true;

            // These three product type values are copied into locals that only the raw-material
            // predicate at the end of the list uses.
            var corrugatedSheet = ProductGroupProductTypes.CorrugatedSheet;
            var foldingCarton = ProductGroupProductTypes.FoldingCarton;
            var paperRoll = ProductGroupProductTypes.PaperRoll;

            // One instance is shared by reference. The id predicates close over this variable, and
            // the same object becomes FilterModel, so an id set through FilterModel is the value
            // the predicates compare against.
            RequirementFilterModel filterModel = new RequirementFilterModel();
            // The id entries share one pattern: a null id in the model makes the predicate true
            // for every requirement, which turns that filter off, and a set id lets only equal ids
            // pass. For example, with ApplicantUserId 7, a requirement with 7 passes and one with
            // 3 does not; with null, both pass. The date and document-number entries test whether
            // their text contains MixedFilterString, the date entry using DeliveryDate's string
            // form. The raw-material entry has no null branch.
            FilterableFields = new List<FilterableField<Database.Requirement>>()
            {
                new FilterableField<Database.Requirement>(
                    requirement => requirement.DeliveryDate.ToString().Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.DeliveryDate.Label")),

                new FilterableField<Database.Requirement>(
                    requirement => (requirement.ApplicantUserId == filterModel.ApplicantUserId
                                    && filterModel.ApplicantUserId != null)
                                    || filterModel.ApplicantUserId == null,
                    App.Resources.GetByKey("Entities.Requirements.Properties.ApplicantUser.Label"), false, true),

                new FilterableField<Database.Requirement>(
                    requirement => (requirement.GrantingUserId == filterModel.GrantingUserId
                                    && filterModel.GrantingUserId != null)
                                    || filterModel.GrantingUserId == null,
                    App.Resources.GetByKey("Entities.Requirements.Properties.GrantingUser.Label"), false, true),

                new FilterableField<Database.Requirement>(
                    requirement => (requirement.Product.ProductGroupId == filterModel.ProductGroupId 
                                    && filterModel.ProductGroupId != null)
                                    || filterModel.ProductGroupId == null,
                    App.Resources.GetByKey("Views.MainWindow.Menu.Items.ProductGroups.Text"), false, true),

                new FilterableField<Database.Requirement>(
                    requirement => (requirement.StatusId == filterModel.StatusId && filterModel.StatusId != null)
                                    || filterModel.StatusId == null,
                    Resources.Entities_Default_Properties_Status_Label, true, true),

                new FilterableField<Database.Requirement>(
                    requirement => requirement.ProductionOrderRow.Order.DocumentNumber.Contains(MixedFilterString),
                    Resources.Entities_Order_Properties_DocumentNumber_Label,
                    true),
                
                new FilterableField<Database.Requirement>(
                    requirement => (requirement.SupplierId == filterModel.SupplierId
                                    && filterModel.SupplierId != null)
                                    || filterModel.SupplierId == null,
                    App.Resources.GetByKey("Entities.Properties.Suppliers.Label"), false, true),

                new FilterableField<Database.Requirement>(
                    requirement => (requirement.ProductId == filterModel.ProductId
                                    && filterModel.ProductId != null)
                                    || filterModel.ProductId == null,
                    App.Resources.GetByKey("Entities.Product.Properties.Product.Label"), false, true),

                new FilterableField<Database.Requirement>(
                    requirement => requirement.Product.ProductGroup.Material.ProductTypeId == corrugatedSheet
                    || requirement.Product.ProductGroup.Material.ProductTypeId == foldingCarton
                    || requirement.Product.ProductGroup.Material.ProductTypeId == paperRoll,
                    App.Resources.GetByKey("Entities.RequirementsFilter.OnlyRawMaterial.Label"),
                    false, true),
            };

            // The lambdas already hold this same object, so the order of this assignment does not
            // change what they see.
            FilterModel = filterModel;

            // Created last, after FilterableFields and FilterModel are assigned, and given this
            // view model itself.
            AdvancedFilter = new RequirementsAdvancedFilter(this);
        }

        #endregion Logic

        #region Notifications

        /// <summary>
        /// Empty override: a culture change does no work here and the base implementation is not
        /// called, so the labels resolved in InitializeViewModel are not refreshed.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }

        #endregion Notifications
    }
}
