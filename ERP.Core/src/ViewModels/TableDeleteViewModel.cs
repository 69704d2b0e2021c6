/*
 * Deletes a table record after confirmation. The model deletes itself through the context, and on
 * success the base delete runs, the matching row is removed from the source list by entity Id and
 * the list is refiltered. A false result or any exception shows the same delete-error snackbar.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using System;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class TableDeleteViewModel : BaseDeleteViewModel<TableModel, Table>
    {
        public TableDeleteViewModel(IEditableListViewModel<TableModel, Table> editableListViewModel, TableModel model) :
            base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            try
            {
                if (Model.Delete(DbContext))
                {
                    base.Delete();
                    // Matches by entity Id rather than by reference, so a different model instance
                    // for the same row is still found. First throws when nothing matches, and that
                    // lands in the catch below.
                    var condition = SourceEditableListViewModel.ModelsList.First(x => x.Entity.Id == Model.Entity.Id);
                    if (condition != null)
                        SourceEditableListViewModel.ModelsList.Remove(condition);
                    (SourceEditableListViewModel as BaseEditableListViewModel<TableModel, Table>).NotifyPropertyChanged("ModelsList");
                    // Filter re-runs the list query, so the paged view follows the removal.
                    SourceEditableListViewModel.Filter();
                }
                else
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.DeleteError.Snackbar", ""));
                }
            }
            catch (Exception)
            {
                MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.DeleteError.Snackbar", ""));
            }
        }
    }
}
