/*
 * Supplies the filters for the quote status list: one matches the mixed filter string inside an
 * item's Code, the other inside its Description. Each filter is labelled from the application's
 * resource strings. The filter delegate given to the constructor is handed unchanged to the base
 * class.
 */
using System;
using System.Collections.Generic;
using ERP.Core.ViewModels;
using System.Linq;
using ERP.Database;
using ERP.Database.Views;
using ERP.Core.ViewModels.BomsViews;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.ComponentModel;
using ERP.Core.Models;
using System.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.Interfaces;
using ERP.Core.UserControls.QuoteStatuses;

namespace ERP.Core.ViewModels.QuoteStatuses
{
    public class QuoteStatusesViewFilterViewModel : BaseViewFilterViewModel<QuoteStatusItem>
    {
        private List<FilterableViewField<QuoteStatusItem>> _filterableFields;
        /// <summary>
        /// The filter list is built once. Each filter reads MixedFilterString when it runs, so it
        /// always uses the current text.
        /// </summary>
        public override List<FilterableViewField<QuoteStatusItem>> FilterableFields => _filterableFields ?? (_filterableFields = new List<FilterableViewField<QuoteStatusItem>>
        {
            
            new FilterableViewField<QuoteStatusItem>(quoteStatus => quoteStatus.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
            new FilterableViewField<QuoteStatusItem>(quoteStatus => quoteStatus.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"))
        });
        /// <summary>
        /// QuoteStatusesViewListViewModel passes its BuildList method as filter.
        /// </summary>
        public QuoteStatusesViewFilterViewModel(Func<Task> filter) : base(filter)
        {
        }
        /// <summary>
        /// Nothing is set up here, because FilterableFields builds its list on first read.
        /// </summary>
        public override void InitializeViewModel()
        {
            
        }
    }
}
