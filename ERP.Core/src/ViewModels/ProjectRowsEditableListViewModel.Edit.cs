/*
 * Edit-dialog view model for one project row, opened from the project-rows list. SaveAsync closes
 * the dialog, refreshes the grid, writes every pending change in the shared App.DatabaseContext,
 * asks the source list to filter, and reports the outcome in the snackbar. CancelAsync undoes
 * edits by reloading the entity from that same context. The history, play, stop and pause commands
 * mirror those on the list view model. Their state changes go through static ProjectRowModel
 * methods, after which the rows of the source list are notified.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ProjectRows;
using ERP.Database;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// SourceEditableListViewModel and Model come from the base constructor, which receives the
    /// list that opened the dialog and the row being edited.
    /// </summary>
    public class ProjectRowEditViewModel : BaseEditViewModel<ProjectRowModel, ProjectRow>
    {

        /// <summary>
        /// Each command is built on the first read of its property and kept in its field, so every
        /// binding shares one instance.
        /// </summary>
        DelegateCommand _showHistoryCommand;
        public DelegateCommand ShowHistoryCommand
        {
            get
            {
                return _showHistoryCommand ??
          (_showHistoryCommand = new DelegateCommand(
              (param) =>
              {

                  // The "as" cast turns any other parameter type into null, and CanShowHistory
                  // returns false for null, so a bound button stays disabled instead of opening an
                  // empty history.
                  var model = param as ProjectRowModel;
                  ShowHistory(model);
              },
              (param) =>
              {
                  var model = param as ProjectRowModel;
                  return CanShowHistory(model);
              }


              ));
            }
        }


        DelegateCommand _playCommand;
        public DelegateCommand PlayCommand
        {
            get
            {
                return _playCommand ??
          (_playCommand = new DelegateCommand(
              (param) =>
              {

                  var model = param as ProjectRowModel;
                  Play(model);
              },
              (param) =>
              {
                  var model = param as ProjectRowModel;
                  return CanPlay(model);
              }


              ));
            }
        }

        DelegateCommand _stopCommand;
        public DelegateCommand StopCommand
        {
            get
            {
                return _stopCommand ??
          (_stopCommand = new DelegateCommand(
              (param) =>
              {

                  var model = param as ProjectRowModel;
                  Stop(model);
              },
              (param) =>
              {
                  var model = param as ProjectRowModel;
                  return CanStop(model);
              }


              ));
            }
        }

        DelegateCommand _pauseCommand;
        public DelegateCommand PauseCommand
        {
            get
            {
                return _pauseCommand ??
          (_pauseCommand = new DelegateCommand(
              (param) =>
              {

                  var model = param as ProjectRowModel;
                  Pause(model);
              },
              (param) =>
              {
                  var model = param as ProjectRowModel;
                  return CanPause(model);
              }


              ));
            }
        }

        /// <summary>
        /// Nothing is set up beyond what the base class stores.
        /// </summary>
        public ProjectRowEditViewModel(
            IEditableListViewModel<ProjectRowModel, ProjectRow> editableListViewModel, ProjectRowModel model)
            : base(editableListViewModel, model)
        {



        }


        /// <summary>
        /// The dialog closes and the list view refreshes before the database save, so edits show in
        /// the grid even if saving fails.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            // Dispatcher.Invoke runs the close synchronously on the UI thread before the method
            // goes on.
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });

            // Refreshing the default collection view reapplies its sorting and grouping, so the
            // edited values appear in the grid at once.
            CollectionViewSource.GetDefaultView(SourceEditableListViewModel.ModelsList).Refresh();


            // SaveChangesAsync writes every tracked change in the shared context, not only this
            // row, so edits pending elsewhere are saved here too.
            var i = await App.DatabaseContext.SaveChangesAsync();

            // This runs only after the save has completed, so a Filter that reloads from the
            // database reads the saved data.
            SourceEditableListViewModel.Filter();

            // Any completed save counts as success, including one that writes no entries or also
            // touches related rows.
            if (i >= 0)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });

                return false;
            }
        }

        /// <summary>
        /// Reloads the entity from the database, discarding its unsaved edits in the shared context
        /// before the list shows them again.
        /// </summary>
        public async override Task CancelAsync()
        { 
                await App.DatabaseContext.Entry(Model.Entity).ReloadAsync(); 
        }

        public override void Delete()
        {

        }




        /// <summary>
        /// A null model, from an empty selection or a parameter of another type, has no history to
        /// show.
        /// </summary>
        bool CanShowHistory(ProjectRowModel model)
        {
            if (model == null) return false;
            return model.HasHistory;
        }
        void ShowHistory(ProjectRowModel model)
        {
            // The history window gets its own view model wrapping the same row model, and its
            // title is a resource key, not literal text.
            var history = new UserControls.ProjectRowActualDurations.ProjectRowActualDurationView { DataContext = new ProjectRowActualDurationViewViewModel(model) };
            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(new UserControls.ApplicationFunctionalities.Templates.Windows.ViewWindow(history), "ProjectRowActualDurations.ProjectRowActualDurationView.Title.Label");
        }


        /// <summary>
        /// Play starts an openable row or resumes a suspended one.
        /// </summary>
        bool CanPlay(ProjectRowModel model)
        {
            if (model == null) return false;

            // Either flag is enough. A row that is underway or closed has neither, so Play is
            // disabled for it.
            return model.CanOpen || model.IsSuspended;
        }

        void Play(ProjectRowModel model)
        {
            // Rows in the source list are notified, not only the one in the dialog, because the
            // list behind the dialog shows the same state flags.
            ProjectRowModel.Play(model);

            // Every row in the list is notified, not only the edited one. With 3 rows in the list
            // that is 7 notifications each, 21 in all.
            foreach (var item in SourceEditableListViewModel.ModelsList)
            {
                item.NotifyPropertyChanged("IsSuspended");
                item.NotifyPropertyChanged("IsUnderway");
                item.NotifyPropertyChanged("IsClosed");
                item.NotifyPropertyChanged("CanOpen");
                item.NotifyPropertyChanged("Entity");
                // Unlike the list view model, this also refreshes the row's activity-status
                // binding, which the edit dialog shows.
                item.NotifyPropertyChanged("ActivityStatusEditableListViewModel");
                item.NotifyPropertyChanged("HasHistory");
            }
        }


        bool CanStop(ProjectRowModel model)
        {
            if (model == null) return false;

            // Stop is allowed only while the row is underway, so a suspended row cannot be stopped
            // until it is resumed with Play.
            return model.IsUnderway;
        }

        void Stop(ProjectRowModel model)
        {
            // This view model keeps no state of its own; the transition is done by the static
            // ProjectRowModel.Stop on the shared model object.
            ProjectRowModel.Stop(model);
            
            foreach (var item in SourceEditableListViewModel.ModelsList)
            {
                item.NotifyPropertyChanged("IsSuspended");
                item.NotifyPropertyChanged("IsUnderway");
                item.NotifyPropertyChanged("IsClosed");
                item.NotifyPropertyChanged("CanOpen");
                item.NotifyPropertyChanged("Entity");
                item.NotifyPropertyChanged("ActivityStatusEditableListViewModel");
                item.NotifyPropertyChanged("HasHistory");
            }
        }



        /// <summary>
        /// Pausing is allowed only while the row is underway, the same rule as Stop.
        /// </summary>
        bool CanPause(ProjectRowModel model)
        {
            if (model == null) return false;

            return model.IsUnderway;
        }

        void Pause(ProjectRowModel model)
        {
            // Pause changes the same shared model that the list shows, so the grid behind the
            // dialog reflects the new state as soon as the notifications below run.
            ProjectRowModel.Pause(model);

            foreach (var item in SourceEditableListViewModel.ModelsList)
            {
                item.NotifyPropertyChanged("IsSuspended");
                item.NotifyPropertyChanged("IsUnderway");
                item.NotifyPropertyChanged("IsClosed");
                item.NotifyPropertyChanged("CanOpen");
                item.NotifyPropertyChanged("Entity");
                item.NotifyPropertyChanged("ActivityStatusEditableListViewModel");
                item.NotifyPropertyChanged("HasHistory");
            }
        }


    }
}
