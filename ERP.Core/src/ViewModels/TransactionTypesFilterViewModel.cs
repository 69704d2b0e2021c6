/*
 * Defines the search fields for the transaction types list. InitializeViewModel replaces
 * FilterableFields with three entries that match Code, Description and ExternalCode against
 * MixedFilterString using Contains, each labelled from App.Resources. No filter model or advanced
 * filter is set here.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View Model for filtering transaction types list.
    /// Extends the BaseFilterViewModel class.
    /// </summary>
    internal class TransactionTypesFilterViewModel : BaseFilterViewModel<TransactionTypeModel, TransactionType>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="filterAction">The filter action.</param>
        public TransactionTypesFilterViewModel(Action filterAction) : base(filterAction, true)
        {
            return;
        }

        /// <summary>
        /// Initializes the view model.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Assigning a new list drops any fields a previous call built, so calling
            // InitializeViewModel again resets the set to these three.
            this.FilterableFields = new List<FilterableField<TransactionType>>()
            {
                new FilterableField<TransactionType>(transactionType => transactionType.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<TransactionType>(transactionType => transactionType.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
                new FilterableField<TransactionType>(transactionType => transactionType.ExternalCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label")),
            };

            return;
        }
    }
}
