/*
 * Shows product transaction reasons as a paged, sortable and filterable list, and opens windows to
 * add, edit or undock it. The constructor sets up the pieces in order. It creates a filter view
 * model whose callback reruns Filter. It builds a query over the ProductTransactionReasons set
 * with the DepositTypeComboBoxItem include and registers Code and Description as sortable fields.
 * It hands the query and sorter to a paginator, then starts the first load with ModelBuilder
 * turning each entity into a model.
 */
using System.Linq.Expressions;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ProductTransactionReasons;
using ERP.Database;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Sorter;
using ERP.Core.ViewModels.ProductTransactionReasons;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class ProductTransactionReasonsEditableListViewModel : BaseEditableListViewModel<ProductTransactionReasonModel, ProductTransactionReason>
    {
        /// <summary>
        /// A new list is built on each read, so a caller changing the returned list doesn't affect
        /// later reads.
        /// </summary>
        public List<string> DefaultIncludes
        {
            get
            {
                List<string> list = new List<string>()
                {
                    nameof(ProductTransactionReasonModel.DepositTypeComboBoxItem)
                };
                return list;
            }
        }

        public ProductTransactionReasonsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            FilterViewModel = new ProductTransactionReasonsFilterViewModel(delegate
            {
                Filter();
            });
            IQueryBuilder<ProductTransactionReason> queryBuilder = new QueryBuilder<ProductTransactionReason>(DbContext.ProductTransactionReasons, null, null, null, DefaultIncludes);
            // The default condition is always true, so it keeps every row of the set.
            queryBuilder.DefaultWhereExpressions.Add((ProductTransactionReason entity) => true);
            List<SortableField<ProductTransactionReason>> list = new List<SortableField<ProductTransactionReason>>();
            list.Add(new SortableField<ProductTransactionReason>((ProductTransactionReason entity) => entity.Code, 0, 0));
            list.Add(new SortableField<ProductTransactionReason>((ProductTransactionReason entity) => entity.Description, 1, 0));
            Sorter<ProductTransactionReason> sorter2 = new Sorter<ProductTransactionReason>(list);
            // The paginator receives the query builder and sorter built above and is assigned
            // before BuildListAsync, which is the last step of the constructor.
            Paginator = new Paginator<ProductTransactionReason>(queryBuilder, 15, 7, sorter2);
            BuildListAsync(ModelBuilder);
        }

        /// <summary>
        /// Passed to BuildListAsync as the converter for loaded entities; with no argument it wraps
        /// null.
        /// </summary>
        public override ProductTransactionReasonModel ModelBuilder(ProductTransactionReason entity = null)
        {
            return new ProductTransactionReasonModel(entity);
        }

        public override void Add(object param)
        {
            // The add view gets this list as owner and a model over a new, unsaved entity; the
            // string is the resource key for the window title.
            WindowsManager.OpenWindow(new AddWindow(new ProductTransactionReasonAdd(this, new ProductTransactionReasonModel(new ProductTransactionReason()))), "ProductTransactionReasons.ProductTransactionReasonAdd.Title.Label");
        }

        public override void Edit(ProductTransactionReasonModel model)
        {
            // Only the entity Id is passed to the edit view, not the model itself.
            WindowsManager.OpenWindow(new EditWindow(new ProductTransactionReasonEdit(this, model.Entity.Id)), "ProductTransactionReasons.ProductTransactionReasonEdit.Title.Label");
        }

        public override void Delete(ProductTransactionReasonModel model)
        {
        }

        public override void UndockEditableList(object param)
        {
            // After the base handling, a new list control opens in its own maximized window;
            // SizeToContent.Manual keeps WPF from resizing the window to fit its content.
            base.UndockEditableList(param);
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new ProductTransactionReasonsEditableList()))
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual
            }, "Views.MainWindow.Menu.Items.ProductTransactionReasons.Text");
        }

    }
}
