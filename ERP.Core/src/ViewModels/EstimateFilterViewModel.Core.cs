/*
 * Defines the estimate list filters. Customer name, destination name and quantity text are matched
 * against MixedFilterString. BomId and CustomerId from EstimateFilterModel give optional exact
 * matches, and a quotation-state predicate is built from database lookups. That predicate is
 * computed when the fields are first built and replaced by UpdateFilterableFields. The filter
 * model and the advanced filter control are each created once and reused.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ERP.Core.Models;
using ERP.Core.UserControls.DynaEstimates.Estimates;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using System.Windows.Controls;
using System.Linq.Expressions;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Represents the Estimates list filter view model
    /// </summary>
    public class EstimatesFilterViewModel : BaseFilterViewModel<EstimateModel, Estimate>
    {
        #region Private Fields

        private List<FilterableField<Estimate>> _filterableFields;
        private EstimateFilterModel _filterModel;
        private UserControl _advancedFilter;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the filterable fields for filters
        /// </summary>
        public override List<FilterableField<Estimate>> FilterableFields
        {
            get
            {
                // Quantity is compared as text, so a filter string of "12" matches quantities 120
                // and 312. A null BomId or CustomerId in the filter model lets every estimate
                // through; otherwise the foreign key must be equal.
                if (_filterableFields == null)
                    _filterableFields = new List<FilterableField<Estimate>>
                    {
                        new FilterableField<Estimate>(estimate => estimate.Customer.Name1.Contains(MixedFilterString), Resources.Entities_Customer_Properties_Name1_Label),
                        new FilterableField<Estimate>(estimate => estimate.Destination.Name1.Contains(MixedFilterString), Resources.ComboBoxes_SubjectTypes_Items_Destination),
                        new FilterableField<Estimate>(estimate => estimate.Quantity.ToString().Contains(MixedFilterString), Resources.Entities_Default_Properties_Quantity_Label),
                        new FilterableField<Estimate>(_getQuoteWhereExpression((EstimateFilterModel)FilterModel), Resources.Entities_ProductTransaction_Properties_State_Label),
                        new FilterableField<Estimate>(estimate => (((EstimateFilterModel)FilterModel).BomId == null || (((EstimateFilterModel)FilterModel).BomId != null && estimate.BomId == ((EstimateFilterModel)FilterModel).BomId)), Resources.Boms_BomNotesSummary_Bom),
                        new FilterableField<Estimate>(estimate => (((EstimateFilterModel)FilterModel).CustomerId == null || (((EstimateFilterModel)FilterModel).CustomerId != null && estimate.CustomerId == ((EstimateFilterModel)FilterModel).CustomerId)), Resources.ComboBoxes_TransactionTypeAccountTypes_Items_Customer)
                    };

                return _filterableFields;
            }
        }

        public override BaseFilterModel<Estimate, IGenericTable<ITableField>> FilterModel
        {
            get
            {
                // Always an EstimateFilterModel, so every cast of FilterModel in this class
                // succeeds.
                if (_filterModel == null)
                    _filterModel = new EstimateFilterModel();

                return _filterModel;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="EstimatesFilterViewModel" /> class.
        /// </summary>
        public EstimatesFilterViewModel(Action filter) : base(filter)
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes the view model.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Sets HasCustomFilterableExpression when the view model is initialized rather than in
            // the constructor.
            HasCustomFilterableExpression = true;
        }

        public override UserControl AdvancedFilter
        {
            get
            {
                if (_advancedFilter == null)
                    _advancedFilter = new EstimatesAdvancedFilter(this);
                
                return _advancedFilter;
            }
        }

        /// <summary>
        /// Updates the filterable fields
        /// </summary>
        public override void UpdateFilterableFields()
        {
            // Reading FilterableFields first makes sure the list exists before it is indexed.
            EstimateFilterModel filterModel = (EstimateFilterModel)FilterModel;

            // Index 3 is the quotation-state field in the list above, so reordering that list
            // changes which predicate is replaced. Rebuilding picks up both the current
            // QuoteManagementId and fresh quote row ids.
            FilterableFields[3].Predicate = _getQuoteWhereExpression(filterModel);
        }

        private Expression<Func<Estimate, bool>> _getQuoteWhereExpression(EstimateFilterModel filterModel)
        {
            // Loads, when called, the estimate ids of non-deleted quote rows that have one; later
            // quote rows are missed until the predicate is rebuilt.
            List<int> quoteRowEstimateIds = DbContext.QuoteRows.Where(x => x.EstimateId != null && x.IsDeleted == false).Select(x => x.EstimateId.Value).ToList();

            // Uses the name of the non-deleted combo box item whose Id equals QuoteManagementId;
            // no match yields null and falls to the default case.
            switch (DbContext.ComboBoxItems.Where(x => x.Id == filterModel.QuoteManagementId && x.IsDeleted == false).Select(x => x.Name).FirstOrDefault())
            {
                case "InQuotation":
                    // Example: with quote row estimate ids [4, 9], estimate 9 passes and estimate
                    // 5 does not; NotInQuotation inverts this.
                    return estimate => quoteRowEstimateIds.Where(x => x == estimate.Id).Any();
                case "NotInQuotation":
                    return estimate => !quoteRowEstimateIds.Where(x => x == estimate.Id).Any();
                default:
                    // Any other state only excludes deleted estimates.
                    return estimate => estimate.IsDeleted == false;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Raises the current culture property changed event.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="args">The arguments.</param>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }

        #endregion
    }
}
