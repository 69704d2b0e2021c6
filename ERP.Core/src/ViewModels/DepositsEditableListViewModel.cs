/*
 * Lists deposits fifteen per page with sorting and a filter panel, and opens the add, edit,
 * delete-confirmation and undocked-list windows for them. The constructor wires a query builder,
 * the filter view model and a sorter into the paginator. It then starts loading through
 * ModelBuilder, which wraps each deposit row in a DepositModel.
 */
using System.Collections.Generic;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Windows.Controls;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.Deposits;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Core.Models;

namespace ERP.Core.ViewModels
{
	public class DepositsEditableListViewModel : BaseEditableListViewModel<DepositModel, Database.Deposit>
	{
		#region __ CONSTRUCTOR __

		public DepositsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
		{
            // City and the deposit type item are included because the City.Name and
            // DepositTypeIdComboBoxItem.SortIndex sort keys read them.
            var includes = new List<string>()
			{
				"City",
				"DepositTypeIdComboBoxItem"
			};

			var queryBuilder = new QueryBuilder<Database.Deposit>( DbContext.Deposits, null, null, null, includes );
			// This default condition matches every deposit.
			queryBuilder.DefaultWhereExpressions.Add(entity => true);

			// The filter view model is handed this list's Filter method.
			FilterViewModel = new Deposits.DepositsFilterViewModel(Filter);
			var sortableFields = new List<SortableField<Database.Deposit>>()
			{
				new SortableField<Database.Deposit>(entity => entity.Code),
				new SortableField<Database.Deposit>(entity => entity.Description),
				new SortableField<Database.Deposit>(entity => entity.DepositTypeIdComboBoxItem.SortIndex.ToString()),
				new SortableField<Database.Deposit>(entity => entity.Cap.ToString()),
				new SortableField<Database.Deposit>(entity => entity.Address),
				new SortableField<Database.Deposit>(entity => entity.City.Name),
				new SortableField<Database.Deposit>(entity => entity.ExternalCode)
			};
			var sorter = new Sorter<Database.Deposit>(sortableFields);

			Paginator = new Domain.Components.Paginator.Paginator<Database.Deposit>(queryBuilder, 15, sorter: sorter);
			
			BuildListAsync(ModelBuilder);
		}
		#endregion
		
		#region __ METHODS __

		public override DepositModel ModelBuilder(Database.Deposit entity)
		{
			return new DepositModel(entity);
		}	
		
		public override void Add(object param)
		{	
			// Adding starts from a new, empty Deposit entity, passed to the add control together
			// with this list.
			WindowsManager.OpenWindow(new AddWindow(new DepositAdd(this, new DepositModel(new Database.Deposit()))), "Deposits.DepositAdd.Title.Label");
		}

		public override void Edit(DepositModel model)
		{
			// Only the id is passed, so the edit view model loads its own copy of the deposit with
			// its related data.
			WindowsManager.OpenWindow( new EditWindow(new DepositEdit( this, model.Entity.Id )), "Deposits.DepositEdit.Title.Label" );
		}
        public override void Delete(DepositModel model)
		{
			ShowDialog( ContentPresenterTemplate.BuildContentPresenterTemplate(
				new ConfirmDeletionDialog {DataContext = new DepositDeleteViewModel(this, model)}) );
		}

		public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);
			// After the base handling, shows a fresh list control in a maximized child window
			// whose size does not follow its content.
			WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new UserControls.Deposits.DepositsEditableList()))
				{
					WindowState = System.Windows.WindowState.Maximized,
					SizeToContent = System.Windows.SizeToContent.Manual
				},
				"Views.MainWindow.Menu.Items.Deposits.Text");				
        }

		#endregion
	}
}
