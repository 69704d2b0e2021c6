using System.Collections.Generic;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The documents a document can give rise to: each children rule of its transaction type with
    /// the document's rows and whether each row can make a document under that rule.
    /// </summary>
    public class ProductTransactionChildrenViewModel : BaseViewModel
    {
        public int ProductTransactionId { get; }

        public Dictionary<TransactionTypeChildrenRule, Dictionary<int, bool>> RulesAndRows { get; }

        public ProductTransactionChildrenViewModel(int productTransactionId, Dictionary<TransactionTypeChildrenRule, Dictionary<int, bool>> rulesAndRows, ErpDatabaseContainer dbContext)
        {
            ProductTransactionId = productTransactionId;
            RulesAndRows = rulesAndRows;
            DbContext = dbContext;
        }
    }
}
