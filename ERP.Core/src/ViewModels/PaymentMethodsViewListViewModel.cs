using ERP.Core.Models;
using ERP.Core.UserControls.PaymentMethods;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModelo para manejar la lista donde se listan las formas de pago
    /// </summary>
    public class PaymentMethodsViewListViewModel : BaseViewListViewModel<PaymentMethodModel, PaymentMethod>
    {
        /// <summary>
        /// Constructor que pagina por defecto
        /// </summary>
        /// <param name="shouldPaginate"></param>
        public PaymentMethodsViewListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            /* Inicializamos los controles de paginación y ordenación de la clase, en este caso
             * ordenan por código y descripción */
            var queryBuilder = new QueryBuilder<PaymentMethod>(DbSet);

            /* Expresión por el que filtrará el paginador la primera vez que se carga */
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Discounts are sorted through ToString, so they order as text rather than as numbers.
            var sortableFields = new List<SortableField<PaymentMethod>>()
                {
                    new SortableField<PaymentMethod>(entity => entity.Code, 0, 0),
                    new SortableField<PaymentMethod>(entity => entity.Description, 1, 0),
                    new SortableField<PaymentMethod>(entity => entity.Discount1.ToString(), 0, 0),
                    new SortableField<PaymentMethod>(entity => entity.Discount2.ToString(), 0, 0),
                    new SortableField<PaymentMethod>(entity => entity.ExternalCode, 0, 0)
                };
            ISorter<PaymentMethod> sorter = new Sorter<PaymentMethod>(sortableFields);
           
            Paginator = new Paginator<PaymentMethod>(queryBuilder, 15, 7, sorter);

            // Se escribe la funcion que se usa para mapear entre entidades y modelos
            BuildList(ModelBuilder);
        }

        public override PaymentMethodModel ModelBuilder(PaymentMethod entity) => new PaymentMethodModel(entity);

        /// <summary>
        /// Filtra la lista
        /// </summary>
        public override void Filter()
        {
            // Defaults are reset first so filters from an earlier search do not pile up on top of
            // the new ones.
            Paginator.QueryBuilder.ResetDefaults();
            List<System.Linq.Expressions.Expression<System.Func<PaymentMethod, bool>>> queryFilters = new List<System.Linq.Expressions.Expression<System.Func<PaymentMethod, bool>>>();
            Page page = null;

            // Se determina la lógica de filtrado
            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                
                // Split on single spaces; two spaces in a row give an empty word, which Contains
                // matches on every row.
                var sequence = FilterModel.MixedFilterString.Split(' ');

                // One expression per word, presumably combined so every word must match some
                // column: "CON 10" keeps rows holding both.
                foreach (var mixedFilter in sequence)
                {
                    // mixedFilter is captured per iteration, since C# 5 foreach variables are
                    // fresh each pass.
                    queryFilters.Add(
                        entity =>
                           entity.Code.Contains(mixedFilter)
                        || entity.Description.Contains(mixedFilter)
                        || entity.Discount1.ToString().Contains(mixedFilter)
                        || entity.Discount2.ToString().Contains(mixedFilter)
                        || entity.ExternalCode.Contains(mixedFilter)
                        );
                }

                // Si se realiza un filtrado se regresa a la primera página
                page = Page.FirstPage;
            }

            // page stays null when there is no text, so clearing the filter keeps the current
            // page.
            BuildListAsync(PaymentMethod => new Models.PaymentMethodModel(PaymentMethod), page, queryFilters);
        }

        /// <summary>
        /// Cambia la página que muestra el datagrid
        /// </summary>
        /// <param name="page"></param>
        public override void ChangePage(Page page)
        {
            // The active filters are not passed again here.
            BuildListAsync(ModelBuilder, page);
        }

        /// <summary>
        /// Se fuerza al DataGrid a refrescarse
        /// </summary>
        public override void Sort(SortableField<PaymentMethod> sortableField)
        {
            /* Se quitan todos los descendentes que no sean el campo seleccionado, mientras que el campo seleccionado se cambia su estado de ascendente/descendente */
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);

            // Resorting rebuilds the list without passing a page, unlike filtering.
            BuildListAsync(ModelBuilder);
        }
    }
}
