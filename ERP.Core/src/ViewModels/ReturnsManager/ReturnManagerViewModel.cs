using System.Data.Entity;
using System.Linq;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels.ReturnsManager
{
    /// <summary>
    /// One returned row of the returns manager: the inbound return row, with its document, product
    /// and quantity.
    /// </summary>
    public class ReturnManagerViewModel : BaseViewModel
    {
        public ReturnManagerViewModel(int returnRowId) : base(false)
        {
            ReturnRow = DbContext.ProductTransactionRows
                .Include(x => x.ProductTransaction.TransactionType)
                .Include(x => x.Product)
                .FirstOrDefault(x => x.Id == returnRowId);
        }

        /// <summary>
        /// The return row; null when it no longer exists.
        /// </summary>
        public ProductTransactionRow ReturnRow { get; }
    }
}
