/*
 * Drives the paged, sortable list of payment methods and opens the add, edit, delete and undocked
 * views for it. The constructor wires the filter callback, builds the query and sorter, creates
 * the paginator and then starts loading the list. Each opened view receives this instance, so it
 * can call Filter to refresh the list after a change.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.PaymentMethods;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class PaymentMethodsEditableListViewModel : BaseEditableListViewModel<PaymentMethodModel, PaymentMethod>
    {
        #region Public Constructors

        public PaymentMethodsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Any change in the filter view model calls back into Filter on this list.
            FilterViewModel = new PaymentMethodsFilterViewModel(() => Filter());

            IQueryBuilder<PaymentMethod> queryBuilder = new QueryBuilder<PaymentMethod>(DbContext.PaymentMethods);

            // This default condition is always true, so no payment method is excluded before user
            // filters apply.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Discount1 and Discount2 are sorted by their text form, so 10 orders before 9. Only
            // Description is given a priority.
            ISorter<PaymentMethod> sorter = new Sorter<PaymentMethod>(new List<SortableField<PaymentMethod>>
            {
                new SortableField<PaymentMethod>(entity => entity.Code, direction: 0),
                new SortableField<PaymentMethod>(entity => entity.Description, direction: 1, priority: 0),
                new SortableField<PaymentMethod>(entity => entity.Discount1.ToString(), direction: 0),
                new SortableField<PaymentMethod>(entity => entity.Discount2.ToString(), direction: 0),
                new SortableField<PaymentMethod>(entity => entity.ExternalCode)
            });

            // The paginator is set before BuildListAsync runs, because the list is loaded through
            // it.
            Paginator = new Paginator<PaymentMethod>(queryBuilder, 15, 7, sorter);

            BuildListAsync(ModelBuilder);
        }

        #endregion Public Constructors

        #region Public Methods

        public override PaymentMethodModel ModelBuilder(PaymentMethod entity)
        {
            return new PaymentMethodModel(entity);
        }

        #endregion Public Methods

        #region Public Commands Methods

        public override void Add(object param)
        {
            // The add form gets a model wrapped around a fresh, empty entity, plus this list so it
            // can refresh after saving.
            WindowsManager.OpenWindow(new AddWindow(new PaymentMethodAdd(this, new PaymentMethodModel(new PaymentMethod()))), "PaymentMethod.PaymentMethodAdd.Title.Label");
        }

        public override void Edit(PaymentMethodModel model)
        {
            // Only the id is passed, so the edit view model reloads the record rather than sharing
            // this list's instance.
            WindowsManager.OpenWindow(new EditWindow(new PaymentMethodEdit(this, model.Entity.Id)), "PaymentMethod.PaymentMethodEdit.Title.Label");
        }

        public override void Delete(PaymentMethodModel model)
        {
            // The deletion view model becomes the dialog's data context and receives this list so
            // it can re-filter after deleting.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new PaymentMethodDeleteViewModel(this, model) }), string.Empty);
        }

        public override void UndockEditableList(object param)
        {
            // After the base undock step, a new list control is opened in a maximized child window
            // that keeps its size instead of fitting its content.
            base.UndockEditableList(param);

            WindowsManager.OpenWindow(
                                new Child(
                                    ContentPresenterTemplate.BuildContentPresenterTemplate(new PaymentMethodsEditableList()))
                                { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }
                                , "Views.MainWindow.Menu.Items.PaymentMethods.Text"
                            );
        }

        #endregion Public Commands Methods
    }
}
