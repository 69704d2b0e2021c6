/*
 * Backs the supplier list screen. The constructor connects four pieces. A filter view model calls
 * back into Filter. A query over the Suppliers set eagerly loads eight related entities. A sorter
 * covers the displayed columns. A paginator ties the query and sorter together and is shared with
 * the export view model. Add, Edit, Delete and UndockEditableList each open a window or dialog for
 * the action, and the first three hand this instance to the view or view model they create. Filter
 * runs once, as the last step of construction, after Paginator and DynaExportViewModel are
 * assigned.
 */
namespace ERP.Core.ViewModels
{
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Windows;

    using ERP.Core.Models;
    using ERP.Core.UserControls.ApplicationFunctionalities;
    using ERP.Core.UserControls.Suppliers;
    using ERP.Core.ViewModels.Suppliers;
    using ERP.Database;
    using ERP.Domain.Components.Queries;
    using ERP.Domain.Components.Sorter;
    using ERP.Domain.Interfaces.Queries;

    public class SuppliersEditableListViewModel
        : BaseEditableListViewModel<SupplierModel, Supplier>
    {
        public SuppliersEditableListViewModel(bool shouldPaginate = true)
            : base(shouldPaginate)
        {
            // The callback re-runs this list's Filter, so any time the filter view model invokes
            // it the supplier query is executed again.
            FilterViewModel = new SuppliersFilterViewModel(() =>
            {
                this.Filter();
            });

            // Every related entity that a sortable field below reaches into is named here. These
            // are City, SuppliersStatisticalGroup, Bank, CarriageType, SalesAgent, TransportType,
            // Currency and PaymentMethod. A new sort column over another navigation property needs
            // its name added to this list.
            List<string> includeProperties = new List<string>() { "City", "SuppliersStatisticalGroup", "Bank", "CarriageType", "SalesAgent", "TransportType", "Currency", "PaymentMethod" };
            IQueryBuilder<Supplier> queryBuilder = new QueryBuilder<Supplier>(
                DbContext.Suppliers,
                null,
                null,
                null,
                includeProperties);

            // The predicate matches every row, so the default query does not narrow the supplier
            // set, and only the filter view model restricts it.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Name1 is the only field given a second argument (1), which
            // SystemStatusEditableListViewModel passes by the name direction. The other fields use
            // the constructor's default.
            var defaultPropertyToSort = new List<SortableField<Supplier>>()
                                            {
                                                new SortableField<Supplier>(entity => entity.Code),
                                                new SortableField<Supplier>(entity => entity.ExternalCode),
                                                new SortableField<Supplier>(entity => entity.Name1, 1),
                                                new SortableField<Supplier>(entity => entity.Name2),
                                                new SortableField<Supplier>(entity => entity.Name3),
                                                new SortableField<Supplier>(entity => entity.Address),
                                                new SortableField<Supplier>(entity => entity.Cap),
                                                new SortableField<Supplier>(entity => entity.City.Name),
                                                new SortableField<Supplier>(entity => entity.VatNumber),
                                                new SortableField<Supplier>(entity => entity.FiscalCode),
                                                new SortableField<Supplier>(entity => entity.PhoneNumber),
                                                new SortableField<Supplier>(entity => entity.FaxNumber),
                                                new SortableField<Supplier>(entity => entity.Email),
                                                new SortableField<Supplier>(entity => entity.SuppliersStatisticalGroup.Description),
                                                new SortableField<Supplier>(entity => entity.Discount1),
                                                new SortableField<Supplier>(entity => entity.Discount2),
                                                new SortableField<Supplier>(entity => entity.SalesAgent.Description),
                                                new SortableField<Supplier>(entity => entity.PaymentMethod.Description),
                                                new SortableField<Supplier>(entity => entity.TransportType.Description),
                                                new SortableField<Supplier>(entity => entity.CarriageType.Description),
                                                new SortableField<Supplier>(entity => entity.Currency.Code),
                                                new SortableField<Supplier>(entity => entity.Bank.AccountNumber),
                                            };

            var sorter = new Sorter<Supplier>(defaultPropertyToSort);

            // The query builder and sorter built above are handed to the paginator, which is the
            // object the rest of the list and the export work through.
            this.Paginator = new Domain.Components.Paginator.Paginator<Supplier>(queryBuilder, 15, 7, sorter);
            // The as cast turns Paginator back into its concrete type. Because Paginator was
            // assigned a Paginator<Supplier> on the previous line, the export view model receives
            // that same instance rather than null.
            this.DynaExportViewModel = new SuppliersExportViewModel(this.Paginator as Domain.Components.Paginator.Paginator<Supplier>);
            // Filter is deliberately the last call, so it runs only once the paginator and export
            // view model are in place.
            this.Filter();
        }

        /// <summary>
        /// A culture change triggers no work in this list.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object taget, System.ComponentModel.PropertyChangedEventArgs args)
        {
        }

        /// <inheritdoc />
        public override SupplierModel ModelBuilder(Supplier entity)
        {
            // Each Supplier entity is wrapped in its own SupplierModel.
            return new SupplierModel(entity);
        }

        public override void Add(object param)
        {
            // The add window receives this list and a model over a brand new, unsaved Supplier.
            // The string key selects the window title.
            WindowsManager.OpenWindow(
                new UserControls.ApplicationFunctionalities.Templates.Windows.AddWindow(
                                   new SupplierAdd(this, new SupplierModel(new Supplier())))
                                   {
                                       // Manual sizing stops the window from shrinking to fit its
                                       // content, so the maximized state holds.
                                       WindowState = WindowState.Maximized,
                                       SizeToContent = SizeToContent.Manual
                                   }, "Suppliers.SuppliersAdd.Title.Text");
        }

        public override void Edit(SupplierModel model)
        {
            // Only the row's entity Id reaches the edit view, not the row model itself.
            WindowsManager.OpenWindow(
                new UserControls.ApplicationFunctionalities.Templates.Windows.EditWindow(
                                   new SupplierEdit(this, model.Entity.Id))
                                   {
                                       WindowState = WindowState.Maximized,
                                       SizeToContent = SizeToContent.Manual
                                   }, "Suppliers.SuppliersEdit.Title.Text");
        }

        public override void Delete(SupplierModel model)
        {
            // The confirmation dialog's DataContext is a SupplierDeleteViewModel holding this list
            // and the chosen row.
            this.ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new UserControls.Dialogs.ConfirmDeletionDialog() { DataContext = new SupplierDeleteViewModel(this, model) }));
        }

        public override void UndockEditableList(object param)
        {
            // The base undock step runs first. A separate maximized child window then hosts a new
            // SuppliersEditableList control.
            base.UndockEditableList(param);

            WindowsManager.OpenWindow(
                new UserControls.ApplicationFunctionalities.Templates.Windows.Child(
                    ContentPresenterTemplate.BuildContentPresenterTemplate(
                        new SuppliersEditableList()))
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual
                }, "Views.MainWindow.Menu.Items.Suppliers.Text");
        }
    }
}
