using ERP.Core.Models;
using ERP.Core.UserControls.TransactionTypes;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Database;
using System.Collections.Generic;
using ERP.Domain.Interfaces.Queries;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Dialogs;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel class for transactiontypes editable list UserControl.
    /// </summary>
    public class TransactionTypesEditableListViewModel : BaseEditableListViewModel<TransactionTypeModel, TransactionType>
    {

        /// <summary>
        /// Constructor method for TransactionTypesEditableListViewModel class.
        /// </summary>
        /// <param name="shouldPaginate">Defines if viewmodel's list should use pagination.</param>
        public TransactionTypesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The filter view model receives the Filter method group itself, so applying a filter
            // re-runs this list's query.
            this.FilterViewModel = new TransactionTypesFilterViewModel(this.Filter);

            // Navigation names handed to the query builder, matching the combo-item navigations
            // the sorter reads below; a sort on one of them relies on it being listed here.
            List<string> foreignKeyDescriptors = new()
            {
                "TreatmentIdComboBoxItem",
                "IsFiscalIdComboBoxItem",
                "IsManagementIdComboBoxItem",
                "InvoicingIdComboBoxItem",
                "ReferenceIdComboBoxItem",
                "AccountTypeIdComboBoxItem"
            };

            // Only the last argument is supplied; the three nulls leave the builder's other
            // options unset.
            IQueryBuilder<TransactionType> queryBuilder = new QueryBuilder<TransactionType>(DbContext.TransactionTypes, null, null, null, foreignKeyDescriptors);

            // A where clause that keeps every row, so the default query filters nothing out.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Combo-item columns sort by SortIndex rendered as a string, so the order is by text:
            // for example "10" comes before "9". The booleans sort as "False" before "True".
            // Description is the only field that starts ascending.
            Sorter<TransactionType> sorter = new(new()
            {
                new SortableField<TransactionType>(entity => entity.Code, SortDirection.None),

                new SortableField<TransactionType>(entity => entity.Description, SortDirection.Ascending),

                new SortableField<TransactionType>(entity => entity.TreatmentIdComboBoxItem.SortIndex.ToString(), SortDirection.None),

                new SortableField<TransactionType>(entity => entity.IsFiscalIdComboBoxItem.SortIndex.ToString(), SortDirection.None),

                new SortableField<TransactionType>(entity => entity.FiscalDescription, SortDirection.None),

                new SortableField<TransactionType>(entity => entity.IsManagementIdComboBoxItem.SortIndex.ToString(), SortDirection.None),

                new SortableField<TransactionType>(entity => entity.InvoicingIdComboBoxItem.SortIndex.ToString(), SortDirection.None),

                new SortableField<TransactionType>(entity => entity.ReferenceIdComboBoxItem.SortIndex.ToString(), SortDirection.None),

                new SortableField<TransactionType>(entity => entity.AccountTypeIdComboBoxItem.SortIndex.ToString(), SortDirection.None),

                new SortableField<TransactionType>(entity => entity.ShouldBePrinted.ToString(), SortDirection.None),

                new SortableField<TransactionType>(entity => entity.IsLinkedProductAvailable.ToString(), SortDirection.None),

                new SortableField<TransactionType>(entity => entity.ExternalCode, SortDirection.None)
            }); 

            // Fifteen rows per page and at most seven page buttons, the same figures used by the
            // other lists shown here.
            this.Paginator = new Paginator<TransactionType>(queryBuilder, pageSize: 15, pagesDisplayLimit: 7, sorter: sorter);

            // Not awaited, so the constructor returns before the first page has loaded.
            this.BuildListAsync(this.ModelBuilder);
        }

        /// <summary>
        /// Model builder method for building transaction type model.
        /// </summary>
        /// <param name="entity">Entity to be used as base to build list item model.</param>
        /// <returns></returns>
        public override TransactionTypeModel ModelBuilder(TransactionType entity) => new(entity);

        /// <summary>
        /// Method that proceds to build transaction type add model and open form window.
        /// </summary>
        /// <param name="param">Command binding parameter</param>
        public override void Add(object param)
        {
            // A fresh TransactionType backs the add form; nothing reaches the list until the form
            // saves it.
            WindowsManager.OpenWindow(new AddWindow(new TransactionTypeAdd(this, new TransactionTypeModel(new TransactionType())), false), "TransactionTypes.TransactionTypeAdd.Title.Label");
        }

        /// <summary>
        /// Method that proceds to build transaction type edit model and open form window.
        /// </summary>
        /// <param name="model">TransactionType model</param>
        public override void Edit(TransactionTypeModel model)
        {
            // Only the Id is passed, so the edit form works on its own copy of the record.
            WindowsManager.OpenWindow(new EditWindow(new TransactionTypeEdit(this, model.Entity.Id), false), "TransactionTypes.TransactionTypeEdit.Title.Label");
        }

        /// <summary>
        /// Method that proceds to open transaction type delete form controller.
        /// </summary>
        /// <param name="model">TransactionType model</param>
        public override void Delete(TransactionTypeModel model)
        {
            // The delete view model gets this list so that it can refresh it after deleting.
            this.ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new TransactionTypeDeleteViewModel(this, model) }), string.Empty);
        }

        /// <summary>
        /// Method that proceds to open TransactionType editable list and open window using edited filter view model.
        /// </summary>
        /// <param name="param">Command binding parameter</param>
        public override void UndockEditableList(object param)
        {
            // The base call runs first, before the separate list window is opened.
            base.UndockEditableList(param);

            // The new window holds a new list control of its own, which pages and sorts
            // independently of this one.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new TransactionTypesEditableList()))
            {
                // Manual size-to-content is needed for the maximised state to take effect instead
                // of the window shrinking to its content.
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            }, "Views.MainWindow.Menu.Items.TransactionTypes.Text");
        }
    }
}
