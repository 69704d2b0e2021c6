/*
 * Saves a new requirement from the add dialog: it closes the dialog on the UI thread, adds the
 * entity to the shared database context, saves, refreshes the list that opened the dialog and
 * reports the outcome in the main window's snackbar.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Windows;
using System;
using System.Threading.Tasks;
using ERP.Core.UserControls.Dialogs;
using System.Windows.Controls;
using ERP.Core.Interfaces;

namespace ERP.Core.ViewModels {
	public class RequirementAddViewModel : BaseAddViewModel<RequirementModel, Database.Requirement> {

		public RequirementAddViewModel(IEditableListViewModel<RequirementModel, Requirement> editableListViewModel, RequirementModel entityModel) : base(editableListViewModel, entityModel) {

		}

		public override async Task CancelAsync() {

			Application.Current.Dispatcher.Invoke(delegate {
				CloseDialog();
			});

		}

		public override async Task<bool> SaveAsync() {

			// The dialog closes before the save runs, so a save error surfaces after it is already
			// gone.
			Application.Current.Dispatcher.Invoke(delegate {
				CloseDialog();
			});

			// Add the new entity to the tracker
			App.DatabaseContext.Requirements.Add(Model.Entity);

			// Database save operation
			int quantity;
			try {
				quantity = await App.DatabaseContext.SaveChangesAsync();
			} catch {
				// Removing the Added entity stops it from being tracked, so a later SaveChanges on
				// the shared context won't insert it again; the exception then goes on to the
				// caller.
				App.DatabaseContext.Requirements.Remove(Model.Entity);
				throw;
			}

			// Reload the source list
			SourceEditableListViewModel.Filter();

			// Validation
			if (quantity == 1) {
				Application.Current.Dispatcher.Invoke(delegate {
					MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
				});
				return true;
			} else {
				Application.Current.Dispatcher.Invoke(delegate {
					MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
				});
				return false;
			}
		}

	}

}
