using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModelo para manejar la lista donde se listan las referencias de proveedor de los productos
    /// </summary>
    public class ProductSupplierReferencesViewListViewModel : BaseViewListViewModel<ProductSupplierReferenceModel, ProductSupplierReference>
    {
        /// <summary>
        /// Constructor que pagina por defecto
        /// </summary>
        /// <param name="shouldPaginate"></param>
        public ProductSupplierReferencesViewListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            /* Inicializamos los controles de paginación y ordenación de la clase, en este caso
             * ordenan por referencia */
            var queryBuilder = new QueryBuilder<ProductSupplierReference>(DbSet);

            // Reference is sorted as text, so 10 comes before 9.
            var sortableFields = new List<SortableField<ProductSupplierReference>>()
                {
                    new SortableField<ProductSupplierReference>(entity => entity.Reference.ToString(), 1, 0),
                };

            ISorter<ProductSupplierReference> sorter = new Sorter<ProductSupplierReference>(sortableFields);

            // No list is built here and no default filter is added, unlike the payment-method and
            // category lists.
            Paginator = new Paginator<ProductSupplierReference>(queryBuilder, 15, 7, sorter);
        }

        public override ProductSupplierReferenceModel ModelBuilder(ProductSupplierReference entity) => new ProductSupplierReferenceModel(entity);

        /// <summary>
        /// Filter, ChangePage and Sort are empty, so these actions leave the list unchanged.
        /// </summary>
        public override void Filter()
        {
        }

        public override void ChangePage(Page page)
        {
        }

        public override void Sort(SortableField<ProductSupplierReference> sortableField)
        {
        }
    }
}
