/*
 * Filter model over BomRouting; passing no entity makes the base wrap a new one.
 */
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class BomRoutingFilterModel : BaseFilterModel<BomRouting, IGenericTable<ITableField>>
    {
        public BomRoutingFilterModel(BomRouting entity = null) : base(entity ?? new BomRouting())
        {
        }
    }
}
