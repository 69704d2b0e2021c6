using System.Data.Entity;
using System.Runtime.CompilerServices;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Extensions;
using ERP.Database;
using ERP.Domain;
using LinqKit;
using ProductGroupProductTypes = ERP.Domain.ComboBoxItems.ProductGroupProductTypes;

namespace ERP.Core.Models
{
    public partial class DynaOutboundProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
    }
}
