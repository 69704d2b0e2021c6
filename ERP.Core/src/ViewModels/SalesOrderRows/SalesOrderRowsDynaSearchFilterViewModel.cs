/*
 * Supplies the text filters for the sales order row search list. On first access FilterableFields
 * builds six field filters over the search item, and the list is then kept for the life of the
 * view model. Each filter is a predicate that tests one text column with Contains against
 * MixedFilterString and carries a localized label. The filter delegate given to the constructor
 * goes to the base class, and InitializeViewModel has nothing to prepare.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Threading.Tasks;
using ERP.Core.ViewModels.Base;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.SalesOrderRows;
using ERP.Database;
using ERP.Database.DynaSearchs;
using System.Collections.Concurrent;

namespace ERP.Core.ViewModels.SalesOrderRows
{
    public class SalesOrderRowsDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<SalesOrderRowDynaSearchItem>
    {
        List<FilterableDynaSearchField<SalesOrderRowDynaSearchItem>> _filterableFields;
        public override List<FilterableDynaSearchField<SalesOrderRowDynaSearchItem>> FilterableFields
        {
            get
            {
                // The list is built only once, so labels are read from App.Resources at this first
                // access and every later read reuses them.
                if (this._filterableFields == null)
                {
                    this._filterableFields = new List<FilterableDynaSearchField<SalesOrderRowDynaSearchItem>>();
                    // Each lambda reads this.MixedFilterString when it is evaluated rather than
                    // copying it now, so one list serves every new filter text. Only this first
                    // field passes true as the third argument.
                    this._filterableFields.Add(new FilterableDynaSearchField<SalesOrderRowDynaSearchItem>(salesOrderRow => salesOrderRow.SalesOrderDocumentNumber.Contains(this.MixedFilterString), App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.OrderDocumentNumber.Label"), true));
                    this._filterableFields.Add(new FilterableDynaSearchField<SalesOrderRowDynaSearchItem>(salesOrderRow => salesOrderRow.CustomerCode.Contains(this.MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.Customer.Label")));
                    this._filterableFields.Add(new FilterableDynaSearchField<SalesOrderRowDynaSearchItem>(salesOrderRow => salesOrderRow.CustomerName1.Contains(this.MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name.Label")));
                    this._filterableFields.Add(new FilterableDynaSearchField<SalesOrderRowDynaSearchItem>(salesOrderRow => salesOrderRow.ProductCode.Contains(this.MixedFilterString), App.Resources.GetByKey("ComboBoxes.PaperPrevisionsProductsReportFilter.Product.Box")));
                    this._filterableFields.Add(new FilterableDynaSearchField<SalesOrderRowDynaSearchItem>(salesOrderRow => salesOrderRow.ProductDescription1.Contains(this.MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")));
                    this._filterableFields.Add(new FilterableDynaSearchField<SalesOrderRowDynaSearchItem>(salesOrderRow => salesOrderRow.ProductCustomerReference.Contains(this.MixedFilterString), App.Resources.GetByKey("Entities.Order.Properties.ProductCustomerReference.Label")));
                }

                return this._filterableFields;
            }
        }

        public SalesOrderRowsDynaSearchFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        public override void InitializeViewModel()
        {
        }
    }
}
