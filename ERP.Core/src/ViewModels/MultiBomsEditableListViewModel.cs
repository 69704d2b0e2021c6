/*
 * Sets up the paged editable list of multi-BOMs. It combines a filter that reruns the list, a
 * query builder on the base class's DbContext that leaves out deleted rows and includes product
 * group and customer, and a sorter over code, product description and customer name. Add and Edit
 * open maximized windows. Delete refreshes the list only when the model reports success.
 */
using System.Collections.Generic;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.MultiBoms;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Paged list of the multi-BOMs (multi-component boxes): code, product and customer, with the
    /// multi-BOM add and edit screens.
    /// </summary>
    public class MultiBomsEditableListViewModel : BaseEditableListViewModel<MultiBomModel, MultiBom>
    {
        public MultiBomsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The lambda calls this view model's Filter, so searching in the filter reruns this
            // list.
            FilterViewModel = new MultiBomsFilterViewModel(() => Filter());

            // The product's group and the customer are loaded for the list columns and sort keys,
            // as the multi-BOM search list does.
            IQueryBuilder<MultiBom> queryBuilder = new QueryBuilder<MultiBom>(DbContext.MultiBoms,
                includes: new List<string> { "Product.ProductGroup", "Customer" });
            queryBuilder.DefaultWhereExpressions.Add(entity => !entity.IsDeleted);

            // Only the code field is given extra arguments (2 and 1); the product and customer
            // fields use the defaults.
            var sorter = new Sorter<MultiBom>(new List<SortableField<MultiBom>>
            {
                new SortableField<MultiBom>(entity => entity.Code, 2, 1),
                new SortableField<MultiBom>(entity => entity.Product.Description1),
                new SortableField<MultiBom>(entity => entity.Customer.Name1)
            });

            Paginator = new Paginator<MultiBom>(queryBuilder, 15, 7, sorter);
            // This is called last, once Paginator is assigned. Its task is not awaited, so the
            // constructor returns before the list is filled.
            BuildListAsync(ModelBuilder);
        }

        public override MultiBomModel ModelBuilder(MultiBom entity = null)
        {
            return new MultiBomModel(entity);
        }

        public override void Add(object param)
        {
            // A new MultiBom, not yet saved, backs the add screen, and this list view model is
            // passed along with it.
            var window = new AddWindow(new MultiBomAdd(this, new MultiBomModel(new MultiBom())))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };

            WindowsManager.OpenWindow(window, "MultiBoms.MultiBomAdd.Title.Label");
        }

        public override void Edit(MultiBomModel model)
        {
            // The edit screen receives this list and only the entity's id, not the model shown in
            // the row.
            var window = new EditWindow(new MultiBomEdit(this, model.Entity.Id))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };

            WindowsManager.OpenWindow(window, "MultiBoms.MultiBomEdit.Title.Label");
        }

        public override void Delete(MultiBomModel model)
        {
            // Filter reruns only when the deletion succeeds, so a failed delete leaves the page as
            // it was.
            if (model.Delete(DbContext))
                Filter();
        }
    }
}
