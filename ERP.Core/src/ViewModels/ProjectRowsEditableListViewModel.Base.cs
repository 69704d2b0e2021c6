/*
 * Lists project rows in pages and lets the user add, edit and delete them through dialogs, and
 * start, pause, stop and review timing on a row. The commands take the clicked row as their
 * parameter and map to private can/do pairs that read the row's state flags. The actions call
 * static methods on ProjectRowModel and then make every row in ModelsList re-raise its state
 * properties. The constructor sets up the paginator, which ChangePage then uses to load each page.
 */
using System.Collections.Generic;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ProjectRows;
using ERP.Core.ViewModels;

namespace ERP.Core.ViewModels
{
    public class ProjectRowsEditableListViewModel :
        BaseEditableListViewModel<ProjectRowModel, ProjectRow>
    {

        DelegateCommand _showHistoryCommand;
        public DelegateCommand ShowHistoryCommand
        {
            get
            {
                // Each command is created on first access and cached. A parameter that is not a
                // ProjectRowModel becomes null through the as cast, and every Can method returns
                // false for null, so the command stays disabled.
                return _showHistoryCommand ??
          (_showHistoryCommand = new DelegateCommand(
              (param) =>
              {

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

        public ProjectRowsEditableListViewModel(bool shouldPaginate = true)
            : base(shouldPaginate)
        {
            IQueryBuilder<ProjectRow> queryBuilder =
                            new QueryBuilder<ProjectRow>
                            (
                               dbSet: DbSet
                            );

            // Only the last field, Id, is given a direction, descending. The Department and
            // ActivityStatus fields sort by the related entity's Description.
            List<SortableField<ProjectRow>> fields =
                new List<SortableField<ProjectRow>>
                {

                    new SortableField <ProjectRow>(
                        entity => entity.Code),

                    new SortableField <ProjectRow>(
                        entity => entity.Title),

                    new SortableField <ProjectRow>(
                        entity => entity.EstimatedDuration),

                    new SortableField <ProjectRow>(
                        entity => entity.Department.Description),

                    new SortableField <ProjectRow>(
                        entity => entity.EmployeeId),

                    new SortableField <ProjectRow>(
                        entity => entity.Description),

                    new SortableField <ProjectRow>(
                        entity => entity.ActivityStatus.Description),

                    new SortableField <ProjectRow>(
                        entity => entity.Id,
                        direction: (int) SortDirection.Descending),
                };

            var sorter = new Sorter<ProjectRow>(fields);

            // 15 rows per page with a display limit of 7 pages, the same as the address-book list.
            Paginator = new Paginator<ProjectRow>(
                        queryBuilder: queryBuilder,
                        pageSize: 15,
                        pagesDisplayLimit: 7,
                        sorter: sorter);
        }

        public override ProjectRowModel ModelBuilder(ProjectRow entity)
        {
            return new ProjectRowModel(entity);
        }

        public override void Add(object param)
        {
            // The new model starts empty; the add dialog fills it, and its view model appends and
            // saves it.
            var model = new ProjectRowModel()
            {

            };

            // Asks the clear-filter command to re-evaluate whether it can run before the dialog
            // opens.
            ClearFilterCommand.RaiseCanExecuteChanged();

            // ProjectRowAdd receives this list so its save can append to ModelsList; the dialog
            // title is empty.
            ShowDialog(
                ContentPresenterTemplate.BuildContentPresenterTemplate(new ProjectRowAdd(this, model)),
                string.Empty);
        }

        public override void Edit(ProjectRowModel model)
        {
            ShowDialog(
                ContentPresenterTemplate.BuildContentPresenterTemplate(new ProjectRowEdit(this, model)),
                string.Empty);
        }

        public override void Delete(ProjectRowModel model)
        {
            // Only a confirmation dialog is shown here; removal is done by
            // ProjectRowDeleteViewModel, which is bound as its DataContext.
            ShowDialog(
                ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog()
                {
                    DataContext = new ProjectRowDeleteViewModel(this, model)
                }),
                string.Empty);
        }

        public override void Filter()
        {
        }

        public override void ChangePage(Page page)
        {
            // Rebuilds ModelsList for the requested page, converting each entity through
            // ModelBuilder.
            BuildListAsync(
             onResult: ModelBuilder,
             page: page);
        }

        public override void Sort(SortableField<ProjectRow> sortableField)
        {

        }

        /// <summary>
        /// History is offered only for a row that reports HasHistory.
        /// </summary>
        bool CanShowHistory(ProjectRowModel model)
        {
            if (model == null) return false;
            return model.HasHistory;
        }
        void ShowHistory(ProjectRowModel model)
        {
            // The history opens in a separate view window rather than a dialog, and the title
            // argument is a resource key.
            var history = new UserControls.ProjectRowActualDurations.ProjectRowActualDurationView { DataContext = new ProjectRowActualDurationViewViewModel(model) };
            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(new UserControls.ApplicationFunctionalities.Templates.Windows.ViewWindow(history), "ProjectRowActualDurations.ProjectRowActualDurationView.Title.Label");
        }


        /// <summary>
        /// Play is allowed on a row that can be opened or is suspended, so the same command both
        /// starts a row and resumes it.
        /// </summary>
        bool CanPlay(ProjectRowModel model)
        {
            if (model == null) return false;
            return model.CanOpen || model.IsSuspended;
        }

        void Play(ProjectRowModel model)
        {                        
            ProjectRowModel.Play(model);

            // Every row in the list re-raises its state flags, Entity and HasHistory, not just the
            // played one. Bound indicators and the command states then read the values left by the
            // state change.
            foreach (var item in ModelsList)
            {
                item.NotifyPropertyChanged("IsSuspended");
                item.NotifyPropertyChanged("IsUnderway");
                item.NotifyPropertyChanged("IsClosed");
                item.NotifyPropertyChanged("CanOpen");
                item.NotifyPropertyChanged("Entity");

                item.NotifyPropertyChanged("HasHistory");
            }
        }


        /// <summary>
        /// Stop is allowed only while the row is underway.
        /// </summary>
        bool CanStop(ProjectRowModel model)
        {
            if (model == null) return false;

            return model.IsUnderway;
        }

        void Stop(ProjectRowModel model)
        {
            ProjectRowModel.Stop(model);

            // Same refresh of every row as after Play.
            foreach (var item in ModelsList)
            {
                item.NotifyPropertyChanged("IsSuspended");
                item.NotifyPropertyChanged("IsUnderway");
                item.NotifyPropertyChanged("IsClosed");
                item.NotifyPropertyChanged("CanOpen");
                item.NotifyPropertyChanged("Entity");

                item.NotifyPropertyChanged("HasHistory");
            }
        }



        bool CanPause(ProjectRowModel model)
        {
            // Uses the same underway rule as CanStop.
            if (model == null) return false;
            return model.IsUnderway;
        }

        void Pause(ProjectRowModel model)
        {
            ProjectRowModel.Pause(model);
            // Same refresh of every row as after Play.
            foreach (var item in ModelsList)
            {
                item.NotifyPropertyChanged("IsSuspended");
                item.NotifyPropertyChanged("IsUnderway");
                item.NotifyPropertyChanged("IsClosed");
                item.NotifyPropertyChanged("CanOpen");
                item.NotifyPropertyChanged("Entity");

                item.NotifyPropertyChanged("HasHistory");
            }
        }


    }
}
