/*
 * Provides the quick-search criteria for the product group list screen, matching the typed text
 * against a group's code or description. Unlike the dynamic search filter, the fields are rebuilt
 * on every InitializeViewModel call instead of being cached. The filter callback is a synchronous
 * Action, passed to the base together with a true flag. The override for culture property changes
 * has an empty body, so a culture change triggers nothing in this class.
 */
using System.ComponentModel;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.ProductGroups
{
    /// <summary>
    /// Classe ProductGroupsFilterViewModel
    /// </summary>
    public class ProductGroupsFilterViewModel : BaseFilterViewModel<ProductGroupModel, ProductGroup>
    {

        #region Costruttori

        /// <summary>
        /// Costruttore della classe ProductGroupsFilterViewModel
        /// </summary>
        /// <param name="filter"></param>
        public ProductGroupsFilterViewModel(System.Action filter) : base(filter, true)
        {

        }


        #endregion


        #region Metodi
         
        /// <summary>
        /// Inizializza tutti i oggetti riguardanti il ViewModel
        /// </summary>
        /// <param name="shouldLoadAdvancedFilters"></param>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Each call replaces any earlier list, and shouldLoadAdvancedFilters is not read here.
            // The labels are resolved when this method runs, while MixedFilterString is read each
            // time a predicate is evaluated, so a repeated call also refreshes the labels.
            FilterableFields = new List<FilterableField<ProductGroup>>
            {
                new FilterableField<ProductGroup>
                (
                    productGroup => productGroup.Code.Contains(MixedFilterString),
                        App.Resources.GetByKey("Entities.Default.Properties.Code.Label"),
                    true
                ),
                new FilterableField<ProductGroup>
                (
                    productGroup => productGroup.Description.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Description.Label"),
                    true
                ),
            };
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
 
        #endregion
    }
}
