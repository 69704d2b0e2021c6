/*
 * Edits a table field whose changes are tracked by the shared App.DatabaseContext. Save closes the
 * dialog, saves every pending change in that context, refilters the source list and shows a
 * message. Cancel closes the dialog and reloads the entity from the database. Delete opens a
 * confirmation dialog bound to a delete view model for the same model and list.
 */
namespace ERP.Core.ViewModels {
  using ERP.Core.Interfaces.ViewModels.Lists;
  using ERP.Core.Models;
  using ERP.Core.UserControls.ApplicationFunctionalities;
  using ERP.Core.UserControls.Dialogs;
  using ERP.Database;
  using System;
  using System.Data.Entity;
  using System.Windows;

  public class TableFieldEditViewModel : BaseEditViewModel<TableFieldModel, TableField> {

    public TableFieldEditViewModel(IEditableListViewModel<TableFieldModel, TableField> editableListViewModel, TableFieldModel model) : base(editableListViewModel, model) { }

    public override bool CanSave() {
      if (!base.CanSave()) {
        return false;
      }

      return true;
    }

    public override async System.Threading.Tasks.Task<bool> SaveAsync() {

      // The dialog closes before saving, so an exception from SaveChangesAsync reaches the caller
      // after the dialog is already gone.
      Application.Current.Dispatcher.Invoke(() => {
        CloseDialog();
      });
      // This writes every pending change in the shared context, not only this field's edits.
      int result = await App.DatabaseContext.SaveChangesAsync();
      SourceEditableListViewModel.Filter();

      // Any count, including zero when nothing changed or more than one from other pending
      // changes, is reported as a successful save; failures surface as exceptions.
      if (result >= 0) {
        Application.Current.Dispatcher.Invoke(() => {
          MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
        });
        return true;
      }
      Application.Current.Dispatcher.Invoke(() => {
        MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
      });
      return false;
    }

    public override async System.Threading.Tasks.Task CancelAsync() {
      Application.Current.Dispatcher.Invoke(() => {
        CloseDialog();
      });
      // Reloading replaces the field's property values with the stored ones, which drops edits
      // still tracked by the shared context.
      await App.DatabaseContext.Entry(Model.Entity).ReloadAsync();
    }

    public override void Delete() {
      // The delete view model gets the same source list, so it can remove the entry and refilter
      // after deleting.
      TableFieldDeleteViewModel tableFieldDeleteViewModel = new TableFieldDeleteViewModel(SourceEditableListViewModel, Model);
      ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog { DataContext = tableFieldDeleteViewModel }), string.Empty);
    }
  }
}
