/*
 * Supplies the text filters for the estimate search list. Each FilterableDynaSearchField pairs a
 * predicate over EstimateDynaSearchItem with a localized caption. Every predicate checks whether
 * one string column contains MixedFilterString. The filter callback given to the constructor goes
 * to the base class; the list view model passes its BuildList.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.DynaEstimates
{
    public class EstimatesDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<EstimateDynaSearchItem>
    {
        /// <summary>
        /// Cache that stays null until FilterableFields is first read.
        /// </summary>
        private List<FilterableDynaSearchField<EstimateDynaSearchItem>> _filterableFields;
        public override List<FilterableDynaSearchField<EstimateDynaSearchItem>> FilterableFields
        {
            get
            {
                // Built once on first access; later reads return the same list. The captions are
                // therefore resolved only once and do not follow a later culture change.
                if (_filterableFields == null)
                {
                    // Each lambda reads MixedFilterString when it runs, not when the list is
                    // built, so one cached list serves every new search text. string.Contains with
                    // a string argument is ordinal and case-sensitive. The eight fields are:
                    // customer code, customer name, destination code, destination name, BOM code,
                    // description, quote number and order number. Only the description field
                    // passes the extra true argument.
                    _filterableFields = new List<FilterableDynaSearchField<EstimateDynaSearchItem>>
                    {
                        new FilterableDynaSearchField<EstimateDynaSearchItem>(
                            estimate => estimate.CustomerCode.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.ProductStock.Properties.HolderCode.Label")),
                        new FilterableDynaSearchField<EstimateDynaSearchItem>(
                            estimate => estimate.CustomerName1.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Customer.Properties.BusinessNames.Label")),
                        new FilterableDynaSearchField<EstimateDynaSearchItem>(
                            estimate => estimate.DestinationCode.Contains(MixedFilterString),
                            App.Resources.GetByKey("Destinations.DestinationCode.Title.Label")),
                        new FilterableDynaSearchField<EstimateDynaSearchItem>(
                            estimate => estimate.DestinationName1.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Default.Properties.HolderDestination.Label")),
                        new FilterableDynaSearchField<EstimateDynaSearchItem>(
                            estimate => estimate.BomCode.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.BomDetail.Properties.Code.Label")),
                        new FilterableDynaSearchField<EstimateDynaSearchItem>(
                            estimate => estimate.Description1.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), true),
                        new FilterableDynaSearchField<EstimateDynaSearchItem>(
                            estimate => estimate.QuoteDocumentNumber.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Estimate.Properties.Quote.Label")),
                        new FilterableDynaSearchField<EstimateDynaSearchItem>(
                            estimate => estimate.OrderDocumentNumber.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Default.Properties.Order.Label")),
                    };
                }
                return _filterableFields;
            }
        }
        public EstimatesDynaSearchFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        /// <summary>
        /// Nothing to set up here; the fields are created lazily by FilterableFields.
        /// </summary>
        public override void InitializeViewModel()
        {
        }
    }
}
