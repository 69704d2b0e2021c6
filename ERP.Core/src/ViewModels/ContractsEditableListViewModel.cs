/*
 * Builds the contract list screen. The constructor links the filter panel to Filter, then builds a
 * query over contracts with their customer loaded, a sorter, and a paginator, and starts loading
 * through ModelBuilder. Add and Edit open maximized windows and pass this list to the screen
 * inside them. UndockEditableList shows a new contracts list in its own child window.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Contracts;
using ERP.Core.ViewModels.CustomersView;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Sorter;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Paged list of contracts, with customer data loaded for the customer name column.
    /// </summary>
    public class ContractsEditableListViewModel : BaseEditableListViewModel<ContractModel, Contract>
    {
        #region Constructors

        public ContractsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Each change in the filter panel calls Filter, which reloads the list with the new
            // criteria.
            FilterViewModel = new ContractsFilterViewModel(new Action(() => { Filter(); }));
            // Loading Customer with each contract lets the customer name column and its sort run
            // without a load per row.
            List<string> includes = new List<string>() { nameof(Contract.Customer) };
            var qb = new QueryBuilder<Contract>(DbContext.Contracts, null, null, null, includes);
            // This always-true condition adds no filter. The contracts filter view model narrows
            // the list.
            qb.DefaultWhereExpressions.Add(entity => true);

            #region Sorter

            List<SortableField<Contract>> sortableFieldsList = new List<SortableField<Contract>>
            {
                new SortableField<Contract>(entity => entity.Code, SortDirection.Ascending),
                new SortableField<Contract>(entity => entity.Date.ToString(), SortDirection.Ascending),
                new SortableField<Contract>(entity => entity.Customer.Name1, SortDirection.Ascending),

            };
            var sorter = new Sorter<Contract>(sortableFieldsList);

            #endregion Sorter

            // Without paging, one page holds int.MaxValue records, so every contract loads at
            // once.
            Paginator = new Paginator<Contract>(qb, shouldPaginate ? 15 : int.MaxValue, 7, sorter);

            // ModelBuilder wraps each loaded entity in a ContractModel.
            BuildListAsync(ModelBuilder);
        }

        #endregion Constructors

        #region Methods

        public override ContractModel ModelBuilder(Contract entity)
        {
            return new ContractModel(entity);
        }

        public override void Add(object param)
        {
            // The add screen gets an unsaved new Contract and this list, so it can refresh the
            // grid after a save.
            var window = new AddWindow(new ContractAdd(this, new ContractModel(new Contract())), false);
            {
                window.WindowState = WindowState.Maximized;
                window.SizeToContent = SizeToContent.Manual;
            };
            WindowsManager.OpenWindow(window, "Contracts.ContractAdd.Title.Label");
        }

        public override void Edit(ContractModel model)
        {
            // Only the id is passed, so the edit view model loads the contract again in its own
            // context, with rows, destination and customer.
            var window = new EditWindow(new ContractEdit(this, model.Entity.Id), false);
            {
                window.WindowState = WindowState.Maximized;
                window.SizeToContent = SizeToContent.Manual;
            };
            WindowsManager.OpenWindow(window, "Contracts.ContractEdit.Title.Label");
        }

        public override void Delete(ContractModel model)
        {
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new ContractsEditableList())) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "Views.MainWindow.Menu.Items.Contracts.Text");
        }

        #endregion Methods
    }
}
