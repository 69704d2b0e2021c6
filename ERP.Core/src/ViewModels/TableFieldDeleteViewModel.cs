/*
 * Deletes a table field by calling the model's Delete on the view model's DbContext. If that
 * returns true, base deletion runs, the list entry with the same id is removed, ModelsList is
 * announced as changed and the list is refiltered. A false result or any exception shows the
 * delete-error snackbar instead.
 */
namespace ERP.Core.ViewModels {
  using ERP.Core.Interfaces.ViewModels.Lists;
  using ERP.Core.Models;
  using ERP.Database;
  using System;
  using System.Linq;

  public class TableFieldDeleteViewModel : BaseDeleteViewModel<TableFieldModel, TableField> {

    public TableFieldDeleteViewModel(IEditableListViewModel<TableFieldModel, TableField> editableListViewModel, TableFieldModel model) : base(editableListViewModel, model) { }

    public override void Delete() {
      try {
        if (Model.Delete(DbContext)) {

          base.Delete();

          // The lookup is by Id, so it finds the list's own copy even when it is a different
          // object from Model.
          TableFieldModel tableField = SourceEditableListViewModel.ModelsList.FirstOrDefault(x => x.Entity.Id == Model.Entity.Id);

          if (tableField != null) {
            SourceEditableListViewModel.ModelsList.Remove(tableField);
          }

          (SourceEditableListViewModel as BaseEditableListViewModel<TableFieldModel, TableField>).NotifyPropertyChanged(nameof(SourceEditableListViewModel.ModelsList));
          SourceEditableListViewModel.Filter();
        }
        else {
          MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.DeleteError.Snackbar"));
        }
      }
      catch (Exception) {
        MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.DeleteError.Snackbar"));
      }
    }
  }
}
