/*
 * Deletes a table field/functionality link by calling the model's Delete on the view model's
 * DbContext. When that returns true, the code runs the base deletion, removes the matching model
 * from the source list by id, raises a change notice for ModelsList and refilters. A false result,
 * or an exception from any of these steps, shows the delete-error snackbar and nothing is
 * rethrown.
 */
namespace ERP.Core.ViewModels {
  using ERP.Core.Interfaces.ViewModels.Lists;
  using ERP.Core.Models;
  using ERP.Database;
  using System;
  using System.Linq;

  public class TableFieldApplicationFunctionalityDeleteViewModel : BaseDeleteViewModel<TableFieldApplicationFunctionalityModel, TableFieldApplicationFunctionality> {

    public TableFieldApplicationFunctionalityDeleteViewModel(IEditableListViewModel<TableFieldApplicationFunctionalityModel, TableFieldApplicationFunctionality> editableListViewModel, TableFieldApplicationFunctionalityModel model) : base(editableListViewModel, model) { }

    public override void Delete() {
      try {
        if (Model.Delete(DbContext)) {

          base.Delete();

          // The match is made by entity Id, because the instance in the list is not necessarily
          // the same object as Model.
          TableFieldApplicationFunctionalityModel TableFieldApplicationFunctionality = SourceEditableListViewModel.ModelsList.FirstOrDefault(x => x.Entity.Id == Model.Entity.Id);

          if (TableFieldApplicationFunctionality != null) {
            SourceEditableListViewModel.ModelsList.Remove(TableFieldApplicationFunctionality);
          }

          (SourceEditableListViewModel as BaseEditableListViewModel<TableFieldApplicationFunctionalityModel, ERP.Database.TableFieldApplicationFunctionality>).NotifyPropertyChanged(nameof(SourceEditableListViewModel.ModelsList));
          // Filter runs after the list notice, so the displayed list is rebuilt from the database.
          SourceEditableListViewModel.Filter();
        }
        else {
          MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.DeleteError.Snackbar"));
        }
      }
      catch (Exception) {
        // Exceptions from Model.Delete, base.Delete or Filter all end up here and are turned into
        // the same message.
        MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.DeleteError.Snackbar"));
      }
    }
  }
}
