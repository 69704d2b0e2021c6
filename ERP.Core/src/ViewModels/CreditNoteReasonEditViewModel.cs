using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
	/// <summary>
	/// Represents the view model for the credit note reason edit window.
	/// </summary>
	public class CreditNoteReasonEditViewModel : BaseEditViewModel<CreditNoteReasonModel, CreditNoteReason>
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the CreditNoteReasonEditViewModel class.
		/// </summary>
		public CreditNoteReasonEditViewModel(IEditableListViewModel<CreditNoteReasonModel, CreditNoteReason> editableListViewModel,
			int creditNoteReasonId) : 
			base(editableListViewModel, creditNoteReasonId)
		{
			// The model loads the stored reason by id through the shared context, with an empty
			// list of includes.
			Model = new CreditNoteReasonModel(creditNoteReasonId, DbContext, new List<string>());

			// Runs only after Model is set, so initialization works on the loaded reason.
			InitializeViewModel();
		}

		#endregion Constructors

		/// <summary>
		/// OnSave will be used for validate the entity and save or update if needed.
		/// </summary>
		public override async Task<bool> SaveAsync()
		{
			// A null result means nothing was saved; the list is then left as it is.
			CreditNoteReason creditNoteReasonEdited = Model.Save(DbContext);

			if (creditNoteReasonEdited != null)
			{
				// Filtering again makes the list show the edited values.
				SourceEditableListViewModel.Filter();
				Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));

				return true;
			}

			// Failure reports an error message and returns false.
			Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
			return false;
		}
	}
}
