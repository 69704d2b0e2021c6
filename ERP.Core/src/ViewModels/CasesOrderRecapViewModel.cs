using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The recap of a cases order being edited: its sales rows with their amounts, and the order's
    /// total with and without the rows' charges.
    /// </summary>
    public class CasesOrderRecapViewModel : BaseViewModel
    {
        public SalesOrderRowsInnerEditableListViewModel SalesOrderRowsInnerEditableListViewModel { get; }

        public List<SalesOrderRowModel> Rows => SalesOrderRowsInnerEditableListViewModel.SalesOrderRowCollectionItemViewModels
            .Select(x => x.Model)
            .Where(x => !x.Entity.IsDeleted && x.Entity.ProductId != 0)
            .ToList();

        public decimal Amount => Rows.Sum(x => x.Amount);

        public decimal ChargesAmount => Rows.Sum(x => x.ChargesAmount);

        public decimal AmountWithCharges => Amount + ChargesAmount;

        public CasesOrderRecapViewModel(SalesOrderRowsInnerEditableListViewModel salesOrderRowsInnerEditableListViewModel)
        {
            SalesOrderRowsInnerEditableListViewModel = salesOrderRowsInnerEditableListViewModel;
        }
    }
}
