using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The sales rows of a sheets order, one beside each production row.
    /// </summary>
    public class SheetsSalesOrderRowsEditableListViewModel : BaseViewModel
    {
        public ObservableCollection<SalesOrderRowModel> ModelsList { get; } = new ObservableCollection<SalesOrderRowModel>();

        public SheetsSalesOrderRowsEditableListViewModel() : base(true)
        {
        }
    }
}
