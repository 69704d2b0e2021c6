using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels.DynaProductTransactionRows.DynaOutboundProductTransactionRows
{
    public partial class DynaOutboundProductTransactionRowAddViewModel : BaseAddViewModel<DynaOutboundProductTransactionRowModel, ProductTransactionRow>
    {
    }
}
