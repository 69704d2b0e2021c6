/*
 * Shows banks in a paged, sortable list and opens the add, edit, delete and undocked-list views
 * for them. The constructor wires a filter view model whose callback runs Filter. It builds a
 * query over DbContext.Banks, a sorter and a paginator of 15 rows per page, then loads the list.
 * ChangePage and Sort rebuild the list through BuildListAsync with ModelBuilder, which wraps each
 * Bank entity in a BankModel. The add, edit and delete views receive this instance as their
 * source, so they can re-filter it after saving or deleting.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Banks;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Utilities.MathExtensions;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using ERP.Domain.Interfaces.Models;
using ERP.Domain.Interfaces.Paginator;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System.Linq.Expressions;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Suppliers;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class BanksEditableListViewModel :
        BaseEditableListViewModel<BankModel, Bank>
    {
        #region Constructors

        public BanksEditableListViewModel(Boolean shouldPaginate = true) : base(shouldPaginate)
        {
            FilterViewModel = new BanksFilterViewModel(() => Filter());

            IQueryBuilder<Bank> queryBuilder = new QueryBuilder<Bank>(
                dbSet: DbContext.Banks,
                whereExpressions: null,
                orderAscExpressions: null,
                orderDescExpressions: null,
                null
            );

            // The always-true predicate is the only default condition, so the unfiltered query
            // matches every bank.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Only Description is given an explicit direction (ascending). Abi, Cab, AccountNumber
            // and Iban are registered as sortable with SortableField's default direction.
            List<SortableField<Bank>> defaultSortListing = new List<SortableField<Bank>>()
            {
               new SortableField<Bank>(bank=> bank.Description, SortDirection.ASC),
               new SortableField<Bank>(bank=> bank.Abi),
               new SortableField<Bank>(bank=> bank.Cab),
               new SortableField<Bank>(bank=> bank.AccountNumber),
               new SortableField<Bank>(bank=> bank.Iban)
            };

            ISorter<Bank> defaultSorterListing = new Sorter<Bank>(sortableFields: defaultSortListing);

            Paginator = new Paginator<Bank>
            (
                queryBuilder: queryBuilder,
                pageSize: 15,
                pagesDisplayLimit: 7,
                sorter: defaultSorterListing
            );

            BuildListAsync(ModelBuilder);
        }
        #endregion

        public override BankModel ModelBuilder(Bank entity)
        {
            return new BankModel(entity);
        }

        public override void Add(object param)
        {
            // The add view gets a brand-new, unsaved Bank and this list as its source, so
            // BankAddViewModel can call Filter here after a successful save.
            WindowsManager.OpenWindow(new AddWindow(new BankAdd(this, new BankModel(new Bank())), false), "Banks.BankAdd.Title.Label");
        }

        public override void Edit(BankModel model)
        {
            // Only the id is passed, so BankEditViewModel rebuilds the model from the database
            // instead of reusing this list's BankModel instance.
            WindowsManager.OpenWindow(new EditWindow(new BankEdit(this, model.Entity.Id), false), "Banks.BankEdit.Title.Label");
        }

        public override void Delete(BankModel model)
        {
            // Deletion waits for the confirmation dialog. Its BankDeleteViewModel deletes the bank
            // and then re-filters this list.
            ShowDialog(contentPresenterTemplate: ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog()
            {
                DataContext = new BankDeleteViewModel(this, model)
            }));
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);
            // After the base behaviour runs, a fresh BanksEditableList control is shown maximized
            // in a child window, with manual sizing so the maximized state holds.
            DynaWindow currencyEditableListWindow = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new BanksEditableList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            };

            WindowsManager.OpenWindow(currencyEditableListWindow, "Views.MainWindow.Menu.Items.Banks.Text");
        }

        #region COMMANDS IMPLEMENTATIONS

        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<Bank> sortableField)
        {
            // The clicked field's direction is updated in the shared sorter first, so the rebuild
            // that follows queries with the new order.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }
        #endregion
    }
}
