/*
 * Adds a table field through the shared App.DatabaseContext. The dialog is closed on the UI thread
 * before saving. If the save throws, the new entity is removed from the context and the exception
 * is rethrown. After a save that does not throw, the list is refiltered, and the snackbar reports
 * success only when exactly one row was written.
 */
namespace ERP.Core.ViewModels {

  using ERP.Core.Interfaces.ViewModels.Lists;
  using ERP.Core.Models;
  using ERP.Database;
  using System;
  using System.Data.Entity;
  using System.Threading.Tasks;
  using System.Windows;

  public class TableFieldAddViewModel : BaseAddViewModel<TableFieldModel, TableField> {

    public TableFieldAddViewModel(IEditableListViewModel<TableFieldModel, TableField> editableListViewModel, TableFieldModel entityModel) : base(editableListViewModel, entityModel) { }

    #region Commands
    #region SaveCommand

    public override async Task<bool> SaveAsync() {

      Application.Current.Dispatcher.Invoke(() => {
        CloseDialog();
      });
      App.DatabaseContext.TableFields.Add(Model.Entity);
      int result;
      try {
        result = await App.DatabaseContext.SaveChangesAsync();
      } catch {
        // Without this removal, the failed entity would stay pending in the shared context and be
        // saved again with its next SaveChanges call.
        App.DatabaseContext.TableFields.Remove(Model.Entity);
        throw;
      }
      SourceEditableListViewModel.Filter();

      // Success needs exactly one written row. If other pending changes in the shared context are
      // saved too, for example a result of 2, the error message is shown even though the data was
      // written.
      if (result == 1) {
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
    #endregion
    #region CancelCommand


    public override async Task CancelAsync() {
      Application.Current.Dispatcher.Invoke(() => {
        CloseDialog();
      });
    }
    #endregion
    #endregion

    public override bool CanSave() {
      if (!base.CanSave()) {
        return false;
      }

      return true;
    }
  }
}
