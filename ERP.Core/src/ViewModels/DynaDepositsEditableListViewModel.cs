/*
 * Shows deposits as a paged, sortable and editable list. The constructor builds a query over the
 * Deposits set with two related entities loaded and no rows excluded. It adds a sorter over eight
 * fields and a paginator of 15 rows per page, then starts filling the list, using ModelBuilder to
 * wrap each Deposit. Add and Edit open maximized windows. Delete opens a confirmation dialog. Each
 * of these three hands this list view model to the control or dialog it opens.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaDeposits;
using ERP.Core.ViewModels.DynaDeposits;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Sorter;
using System.Collections.Generic;
using System.Windows;
using ERP.Core.UserControls.Dialogs;

namespace ERP.Core.ViewModels
{
    public class DynaDepositsEditableListViewModel :
        BaseEditableListViewModel<DepositModel, Deposit>
    {
        public DynaDepositsEditableListViewModel(bool shouldPaginate = true)
            : base(shouldPaginate)
        {
            // These includes load the City and deposit-type rows that two of the sort keys below
            // navigate through.
            List<string> relationships = new List<string> { "City", "DepositTypeIdComboBoxItem" };
            var queryBuilder = new Domain.Components.Queries.QueryBuilder<Deposit>(DbContext.Deposits, includes: relationships);
            // The default condition is always true, so no deposit is filtered out before the
            // user's own filter applies.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // The filter view model shares the Filter object inherited from the base class.
            FilterViewModel = new DepositsFilterViewModel(Filter);

            var sortableFields = new List<SortableField<Deposit>>() 
            { 
                new SortableField<Deposit>(entity => entity.Code),
                new SortableField<Deposit>(entity => entity.Description),
                new SortableField<Deposit>(entity => entity.DepositTypeIdComboBoxItem.SortIndex.ToString()),
                new SortableField<Deposit>(entity => entity.Cap.ToString()),
                new SortableField<Deposit>(entity => entity.Address),
                new SortableField<Deposit>(entity => entity.City.Name),
                new SortableField<Deposit>(entity => entity.ExternalCode),
                new SortableField<Deposit>(entity => entity.IsInboundTemporary),
            };

            var sorter = new Sorter<Deposit>(sortableFields);

            // At most 7 page numbers are shown at once; the sorter built above decides the row
            // order.
            Paginator = new Domain.Components.Paginator.Paginator<Deposit>(queryBuilder, pageSize: 15, pagesDisplayLimit: 7, sorter: sorter);

            // ModelBuilder is passed as the factory that turns each loaded Deposit into the
            // DepositModel the list displays.
            BuildListAsync(ModelBuilder);
        }

        public override DepositModel ModelBuilder(Deposit entity = null)
        {
            return new DepositModel(entity);
        }

        public override void Add(object param)
        {
            // A new, unsaved Deposit is wrapped in a model, so the add control starts from an
            // empty entity.
            var editWindow = new AddWindow(new DynaDepositAdd(this, new DepositModel(new Deposit())));
            editWindow.SizeToContent = SizeToContent.Manual;
            editWindow.WindowState = WindowState.Maximized;
            WindowsManager.OpenWindow(editWindow, "Deposits.DepositAdd.Title.Label");
        }

        public override void Edit(DepositModel model)
        {
            // Only the entity Id is passed, not the model already in the list.
            var editWindow = new EditWindow(new DynaDepositEdit(this, model.Entity.Id));
            editWindow.SizeToContent = SizeToContent.Manual;
            editWindow.WindowState = WindowState.Maximized;
            WindowsManager.OpenWindow(editWindow, "Deposits.DepositEdit.Title.Label");
        }

        public override void Delete(DepositModel model)
        {
            // The dialog's view model receives both this list and the chosen model.
            ShowDialog(
                ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog()
                {
                    DataContext = new DynaDepositDeleteViewModel(this, model)
                }),
            string.Empty);
        }
    }
}
