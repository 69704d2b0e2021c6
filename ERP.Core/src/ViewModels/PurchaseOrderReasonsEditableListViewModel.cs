/*
 * Lists purchase order reasons with paging, sorting and a filter panel. Add and Edit open separate
 * windows, each given this list view model. Delete shows a confirmation dialog bound to a delete
 * view model. The list can also be undocked into its own maximised window. ChangePage and Sort
 * rebuild the list through the base BuildListAsync.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.PurchaseOrderReasons;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System.Collections.Generic;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class PurchaseOrderReasonsEditableListViewModel : BaseEditableListViewModel<PurchaseOrderReasonModel, PurchaseOrderReason>
    {
        public PurchaseOrderReasonsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The filter panel receives a callback into this list's Filter, so changes made in the
            // panel re-query the list.
            FilterViewModel = new PurchaseOrderReasonsFilterViewModel(() => Filter());

            // IsDefault is sorted through its string form, so "False" and "True" are ordered as
            // text.
            Paginator = new Paginator<PurchaseOrderReason>(new QueryBuilder<PurchaseOrderReason>(DbContext.PurchaseOrderReasons), pageSize: 15, pagesDisplayLimit: 7, sorter: new Sorter<PurchaseOrderReason>(new List<SortableField<PurchaseOrderReason>>() {
                new SortableField<PurchaseOrderReason>(entity => entity.Code),
                new SortableField<PurchaseOrderReason>(entity => entity.Description),
                new SortableField<PurchaseOrderReason>(entity => entity.IsDefault.ToString()),
            }));

            // The first page is built straight away, so the list is populated on creation.
            BuildListAsync(ModelBuilder);
        }

        public override PurchaseOrderReasonModel ModelBuilder(PurchaseOrderReason entity)
        {
            return new PurchaseOrderReasonModel(entity);
        }

        public override void Add(object param)
        {
            // The add view starts from a new, empty entity and receives this list view model.
            WindowsManager.OpenWindow(new AddWindow(new PurchaseOrderReasonAdd(this, new PurchaseOrderReasonModel(new PurchaseOrderReason()))), App.Resources.GetByKey("PurchaseOrders.PurchaseOrderAdd.Title.Label"));
        }

        public override void Edit(PurchaseOrderReasonModel model)
        {
            // The edit view receives only the entity's Id, not the model.
            WindowsManager.OpenWindow(new EditWindow(new PurchaseOrderReasonEdit(this, model.Entity.Id)), App.Resources.GetByKey("PurchaseOrders.PurchaseOrderEdit.Title.Label"));
        }

        public override void Delete(PurchaseOrderReasonModel model)
        {
            // The delete view model is set as the confirmation dialog's data context, and it is
            // also handed this list.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog()
            {
                DataContext = new PurchaseOrderReasonDeleteViewModel(this, model)
            }),string.Empty);
        }

        public override void UndockEditableList(object param)
        {
            // The base undocking runs first, then a fresh list control is hosted in a maximised
            // child window that is sized manually rather than to its content.
            base.UndockEditableList(param);
            var ContentPresenter = ContentPresenterTemplate.BuildContentPresenterTemplate(new PurchaseOrderReasonsEditableList());

            WindowsManager.OpenWindow(new Child(ContentPresenter) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "Views.MainWindow.Menu.Items.PurchaseOrderReasons.Text");
        }

        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<PurchaseOrderReason> sortableField)
        {
            // The sort direction is set before the rebuild, so the query uses the new order.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }
    }
}
