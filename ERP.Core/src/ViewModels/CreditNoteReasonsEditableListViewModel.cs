using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CreditNoteReasons;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System.Windows;

namespace ERP.Core.ViewModels
{
	/// <summary>
	/// Editable List to show all credit note reasons.
	/// </summary>
	public class CreditNoteReasonsEditableListViewModel : BaseEditableListViewModel<CreditNoteReasonModel, CreditNoteReason>
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the CreditNoteReasonsEditableListViewModel class.
		/// </summary>
		public CreditNoteReasonsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
		{
			// Every change in the filter runs Filter again on this list.
			FilterViewModel = new CreditNoteReasonsFilterViewModel(() => Filter());

			System.Collections.Generic.List<string> includes = new System.Collections.Generic.List<string>();
			QueryBuilder<CreditNoteReason> query = new QueryBuilder<CreditNoteReason>(DbContext.CreditNoteReasons, null, null, null, includes);
			// A where clause that is always true, so with no filter every credit note reason is
			// listed.
			query.DefaultWhereExpressions.Add(entity => true);

			// 15 reasons per page and 7 page buttons; the list sorts by code ascending and the
			// description sort starts disabled.
			Paginator = new Paginator<CreditNoteReason>(query, pageSize: 15, pagesDisplayLimit: 7, sorter: new Sorter<CreditNoteReason>(new System.Collections.Generic.List<SortableField<CreditNoteReason>>() {
					 new SortableField<CreditNoteReason>(entity => entity.Code, SortDirection.Ascending),
					 new SortableField<CreditNoteReason>(entity => entity.Description, SortDirection.None),
			}));

			// The first page is built as soon as the list is created, each entity wrapped by
			// ModelBuilder.
			BuildListAsync(ModelBuilder);
		}

		#endregion Constructors

		#region Method

		#region Public

		/// <param name="entity">CreditNoteReason entity.</param>
		public override CreditNoteReasonModel ModelBuilder(CreditNoteReason entity) => new CreditNoteReasonModel(entity);


		#region CommandMethods
		/// <summary>
		/// Add a new credit note reason.
		/// </summary>
		/// <param name="param">Null.</param>
		public override void Add(object param)
		{
			// The add window gets a model around a new empty reason and this list, so saving it
			// can filter the list again.
			WindowsManager.OpenWindow(new AddWindow(new CreditNoteReasonAdd(this, new CreditNoteReasonModel(new CreditNoteReason()))), "CreditNoteReasons.CreditNoteReasonAdd.Title.Label");
		}

		/// <summary>
		/// Edit a credit note reason.
		/// </summary>
		/// <param name="model">Credit note reason to edit.</param>
		public override void Edit(CreditNoteReasonModel model)
		{
			// Only the id is passed, so the edit window loads the reason again instead of editing
			// the row shown.
			WindowsManager.OpenWindow(new EditWindow(new CreditNoteReasonEdit(this, model.Entity.Id)), "CreditNoteReasons.CreditNoteReasonEdit.Title.Label");
		}

		/// <summary>
		/// Delete a credit note reason.
		/// </summary>
		/// <param name="model">Credit note reason to delete.</param>
		public override void Delete(CreditNoteReasonModel model)
		{

		}
		#endregion
		/// <summary>
		/// Undock editableList.
		/// </summary>
		public override void UndockEditableList(object param)
		{
			// The base runs first, then the list opens again maximized in its own window.
			base.UndockEditableList(param);
			WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new CreditNoteReasonsEditableList())) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual },
					 "Views.MainWindow.Menu.Items.CreditNoteReasons.Text");
		}

		#endregion Public
		#endregion Method

	}
}
