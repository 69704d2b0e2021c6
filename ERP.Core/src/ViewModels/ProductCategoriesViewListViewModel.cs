using ERP.Core.Models;
using ERP.Core.UserControls.ProductCategories;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModelo para manejar la lista donde se listan las categorías de productos
    /// </summary>
    public class ProductCategoriesViewListViewModel : BaseViewListViewModel<ProductCategoryModel, ProductCategory>
    {
        /// <summary>
        /// Constructor que pagina por defecto
        /// </summary>
        /// <param name="shouldPaginate"></param>
        public ProductCategoriesViewListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            /* Inicializamos los controles de paginación y ordenación de la clase, en este caso
             * ordenan por código y descripción */
            var queryBuilder =
                new QueryBuilder<ProductCategory>(DbSet,
                null,
                new List<System.Linq.Expressions.Expression<System.Func<ProductCategory, object>>>()
                {
                    x => x.Code
                });

            /* Expresión por el que filtrará el paginador la primera vez que se carga */
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Code and Description both have 1 in the second argument, and Description alone has 1
            // in the third.
            var sortableFields = new List<SortableField<ProductCategory>>()
                {
                    new SortableField<ProductCategory>(entity => entity.Code, 1, 0),
                    new SortableField<ProductCategory>(entity => entity.ExternalCode, 0,0),
                    new SortableField<ProductCategory>(entity => entity.Description, 1, 1)
                };

            ISorter<ProductCategory> sorter = new Sorter<ProductCategory>(sortableFields);

            Paginator = new Paginator<ProductCategory>(queryBuilder, 15, 7, sorter);

            // Se escribe la funcion que se usa para mapear entre entidades y modelos
            BuildList(ModelBuilder);
        }

        public override ProductCategoryModel ModelBuilder(ProductCategory entity) => new ProductCategoryModel(entity);

        /// <summary>
        /// Filtra la lista
        /// </summary>
        public override void Filter()
        {
            // Reset before adding filters so earlier words do not stay applied.
            Paginator.QueryBuilder.ResetDefaults();
            List<System.Linq.Expressions.Expression<System.Func<ProductCategory, bool>>> queryFilters = new List<System.Linq.Expressions.Expression<System.Func<ProductCategory, bool>>>();
            Page page = null;

            // Se determina la lógica de filtrado
            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                
                // Split on single spaces; repeated spaces yield an empty word that matches every
                // row.
                var sequence = FilterModel.MixedFilterString.Split(' ');

                foreach (var mixedFilter in sequence)
                {
                    // A word matches if it appears in the code, the external code or the
                    // description.
                    queryFilters.Add(
                        entity =>
                            entity.Code.Contains(mixedFilter)
                            || entity.ExternalCode.Contains(mixedFilter)
                            || entity.Description.Contains(mixedFilter)
                        );
                }

                // Si se realiza un filtrado se regresa a la primera página
                page = Page.FirstPage;
            }

            // Without filter text, page stays null and the current page is kept.
            BuildListAsync(ProductCategory => new Models.ProductCategoryModel(ProductCategory), page, queryFilters);
        }

        /// <summary>
        /// Cambia la página que muestra el datagrid
        /// </summary>
        /// <param name="page"></param>
        public override void ChangePage(Page page)
        {
            // Only the page changes; filters are not passed again.
            BuildListAsync(ModelBuilder, page);
        }

        /// <summary>
        /// Se fuerza al DataGrid a refrescarse
        /// </summary>
        public override void Sort(SortableField<ProductCategory> sortableField)
        {
            /* Se quitan todos los descendentes que no sean el campo seleccionado, mientras que el campo seleccionado se cambia su estado de ascendente/descendente */
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);

            // Rebuilds with the new order and no page argument.
            BuildListAsync(ModelBuilder);
        }
    }
}
