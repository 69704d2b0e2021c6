using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModelo para manejar la lista donde se listan las referencias de cliente de los productos
    /// </summary>
    public class ProductCustomerReferencesViewListViewModel : BaseViewListViewModel<ProductCustomerReferenceModel, ProductCustomerReference>
    {
        /// <summary>
        /// Constructor que pagina por defecto
        /// </summary>
        /// <param name="shouldPaginate"></param>
        public ProductCustomerReferencesViewListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            /* Inicializamos los controles de paginación y ordenación de la clase, en este caso
             * ordenan por referencia */
            var queryBuilder = new QueryBuilder<ProductCustomerReference>(DbSet);

            // Sorted by Reference as text, so 10 comes before 9.
            var sortableFields = new List<SortableField<ProductCustomerReference>>()
                {
                    new SortableField<ProductCustomerReference>(entity => entity.Reference.ToString(), 1, 0),
                };

            ISorter<ProductCustomerReference> sorter = new Sorter<ProductCustomerReference>(sortableFields);

            // No list is built here and no default filter is added, unlike the payment-method and
            // category lists.
            Paginator = new Paginator<ProductCustomerReference>(queryBuilder, 15, 7, sorter);
        }

        public override ProductCustomerReferenceModel ModelBuilder(ProductCustomerReference entity) => new ProductCustomerReferenceModel(entity);

        /// <summary>
        /// Filter, ChangePage and Sort are empty, so these actions leave the list unchanged.
        /// </summary>
        public override void Filter()
        {
        }

        public override void ChangePage(Page page)
        {
        }

        public override void Sort(SortableField<ProductCustomerReference> sortableField)
        {
        }
    }
}
