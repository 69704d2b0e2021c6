/*
 * Defines the free-text filter for the invoice-row search. The text in MixedFilterString is
 * matched with Contains against two fields: the document number and the deposit description. The
 * Func<Task> given to the constructor goes to the base class; the list view model supplies its
 * BuildList method here.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.InvoiceRows
{
    public class InvoiceRowsDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<InvoiceRowDynaSearchItem>
    {
        #region Constructores y destructores

        /// <summary>
        /// The callback is only stored by the base; this class adds no other state.
        /// </summary>
        public InvoiceRowsDynaSearchFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        #endregion

        #region Atributos

        private List<FilterableDynaSearchField<InvoiceRowDynaSearchItem>> _filterableFields;

        #endregion

        #region Propiedades        

        /// <summary>
        /// The list is built once and cached. Its lambdas read MixedFilterString each time they are
        /// evaluated, not when they are created, so the cached list always filters by the current
        /// text.
        /// </summary>
        public override List<FilterableDynaSearchField<InvoiceRowDynaSearchItem>> FilterableFields
        {
            get
            {
                if (_filterableFields == null)
                {
                    _filterableFields = new List<FilterableDynaSearchField<InvoiceRowDynaSearchItem>>
                    {
                        new FilterableDynaSearchField<InvoiceRowDynaSearchItem>(
                            item => item.DocumentNumber.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"),
                            true
                        ),
                        new FilterableDynaSearchField<InvoiceRowDynaSearchItem>(
                            item => item.DepositDescription.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.ProductTransaction.Properties.DepositFilter.Label"),
                            true
                        ),
                    };
                }

                return _filterableFields;
            }
        }

        #endregion

        #region Implementación de Metodos

        /// <summary>
        /// Nothing needs initialising, because the filterable fields are created lazily by the
        /// property above.
        /// </summary>
        public override void InitializeViewModel()
        {
        }

        #endregion
    }
}
