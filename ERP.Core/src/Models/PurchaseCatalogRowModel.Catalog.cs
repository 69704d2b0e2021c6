using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public partial class PurchaseCatalogRowModel : BaseModel<PurchaseCatalogRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// A row of the given catalogue, which the catalogue's row list hands on.
        /// </summary>
        public PurchaseCatalogRowModel(PurchaseCatalogRow entity, PurchaseCatalogModel purchaseCatalogModel) : this(entity)
        {
            PurchaseCatalogModel = purchaseCatalogModel;
        }

        /// <summary>
        /// The catalogue the row belongs to, when the row was built from its catalogue's list.
        /// </summary>
        public PurchaseCatalogModel PurchaseCatalogModel { get; }
    }
}
