using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
	/// <summary>
	/// Represents the view model for the credit note reason add window.
	/// </summary>
	public class CreditNoteReasonAddViewModel : BaseAddViewModel<CreditNoteReasonModel, CreditNoteReason>
	{
		/// <summary>
		/// Initializes a new instance of the CreditNoteReasonAddViewModel class.
		/// </summary>
		public CreditNoteReasonAddViewModel(IEditableListViewModel<CreditNoteReasonModel, CreditNoteReason> editableListViewModel,
			CreditNoteReasonModel entityModel) :
			base(editableListViewModel, entityModel)
		{
		}

		/// <summary>
		/// OnSave will be used for validate the entity and save or update if needed.
		/// </summary>
		public override async Task<bool> SaveAsync()
		{
			// A null result means the save did not happen; any other value is taken as success.
			CreditNoteReason creditNoteReasonAdded = Model.Save(DbContext);

			if (creditNoteReasonAdded != null)
			{
				// The list is filtered again before the message so the new reason shows up in the
				// source list.
				SourceEditableListViewModel.Filter();
				// Enqueue runs on the window's dispatcher, so the snackbar is reached from the UI
				// thread.
				Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));

				return true;
			}

			// On failure the window reports the error and returns false.
			Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
			return false;
		}
	}
}
