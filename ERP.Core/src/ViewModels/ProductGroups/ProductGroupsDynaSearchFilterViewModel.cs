/*
 * Supplies the quick-search criteria for the product group dynamic search list: two filter fields
 * that match the typed text against a group's code and against its description. The fields are
 * built lazily on first read and kept for the life of the instance. The Func<Task> given to the
 * constructor goes to the base class unchanged.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.ProductGroups
{
    /// <summary>
    /// Classe ProductGroupsDynaSearchFilterViewModel
    /// </summary>
    public class ProductGroupsDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<ProductGroupDynaSearchItem>
    {
        private List<FilterableDynaSearchField<ProductGroupDynaSearchItem>> _filterableFields;


        #region Proprietà

        public override List<FilterableDynaSearchField<ProductGroupDynaSearchItem>> FilterableFields
        {
            get
            {
                // The list is built only once. The lambdas capture this instance, so
                // MixedFilterString is read each time a predicate is evaluated, not when the list
                // is created, and later search text still applies to the cached fields. The labels
                // from App.Resources.GetByKey are resolved once, at that first read.
                if (_filterableFields == null)
                {
                    _filterableFields = new List<FilterableDynaSearchField<ProductGroupDynaSearchItem>>()
                    {
                        new FilterableDynaSearchField<ProductGroupDynaSearchItem>(productGroup => productGroup.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
                        new FilterableDynaSearchField<ProductGroupDynaSearchItem>(productGroup => productGroup.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), true),
                    };
                }
                return _filterableFields;
            }
        }

        #endregion


        #region Costruttore

        /// <summary>
        /// Costruttore della classe ProductGroupsDynaSearchFilterViewModel
        /// </summary>
        /// <param name="filter"></param>
        public ProductGroupsDynaSearchFilterViewModel(System.Func<Task> filter) : base(filter)
        {

        }

        #endregion


        #region Metodi
         
        /// <summary>
        /// Inizializza tutti i oggetti riguardanti il ViewModel
        /// </summary>
        public override void InitializeViewModel()
        {
        }

        #endregion

    }
}
