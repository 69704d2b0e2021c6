using DocumentFormat.OpenXml.Drawing.Charts;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions
{
    public partial class DynaInboundProductTransactionAddViewModel : BaseAddViewModel<DynaInboundProductTransactionModel, ProductTransaction>
    {
    }
}
