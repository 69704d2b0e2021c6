/*
 * Shows the actual-duration entries recorded against one project row and keeps the running ones
 * ticking on screen. The constructor that takes a row model builds its own durations list, narrows
 * that list's query to the row, starts loading it and starts a one-second timer. Each tick
 * re-raises Duration on the live entries so their bindings recompute, and Close stops the timer.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;
using System.Linq;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class ProjectRowActualDurationViewViewModel :
        BaseViewViewModel<ProjectRowActualDurationModel, ProjectRowActualDuration>
    {
        private ProjectRowModel _projectRowModel;

        public ProjectRowModel ProjectRowModel
        {
            get => _projectRowModel;
            set
            {
                _projectRowModel = value;
                NotifyPropertyChanged(nameof(ProjectRowModel));
            }
        }

        /// <summary>
        /// Created and started only by the constructor that takes a project row; the other
        /// constructor leaves it null.
        /// </summary>
        private DispatcherTimer LiveTime { get; set; }
        private ProjectRowActualDurationsEditableListViewModel _projectRowActualDurationsEditableListViewModel;
        public ProjectRowActualDurationsEditableListViewModel ProjectRowActualDurationsEditableListViewModel => _projectRowActualDurationsEditableListViewModel;

        /// <summary>
        /// Live rows re-raise Duration each tick so their bound running time is recomputed;
        /// finished rows are left alone.
        /// </summary>
        private void TimerTick(object sender, EventArgs e)
        {
            // The live entries are copied with ToList, so the set is fixed before any notification
            // is raised.
            var liveTimeRows = ProjectRowActualDurationsEditableListViewModel.ModelsList.Where(x => x.IsLiveDuration).ToList();
            foreach (var row in liveTimeRows)
            {
                row.NotifyPropertyChanged("Duration");
            }
        }

        public ProjectRowActualDurationViewViewModel(IViewListViewModel<ProjectRowActualDurationModel, ProjectRowActualDuration> viewListViewModel, ProjectRowActualDurationModel model)
            : base(viewListViewModel, model)
        {
            SourceViewListViewModel = viewListViewModel;
            Model = model;
        }

        /// <summary>
        /// Creates its own fresh list and an empty model, independent of any parent list.
        /// </summary>
        public ProjectRowActualDurationViewViewModel(ProjectRowModel projectRowModel)
            : base(new ProjectRowActualDurationsEditableListViewModel(), new ProjectRowActualDurationModel())
        {
            ProjectRowModel = projectRowModel;

            // The row's durations, in the list handed to the base; the running ones tick every
            // second.
            _projectRowActualDurationsEditableListViewModel = (ProjectRowActualDurationsEditableListViewModel)SourceEditableListViewModel;
            // Copied to a local int so the query condition captures only the id, not the model;
            // for row 42 the list then holds only durations whose ProjectRowId is 42.
            int projectRowId = projectRowModel.Entity.Id;
            // Added before the first build, so the very first load is already limited to this row.
            _projectRowActualDurationsEditableListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProjectRowId == projectRowId);
            _projectRowActualDurationsEditableListViewModel.BuildListAsync(_projectRowActualDurationsEditableListViewModel.ModelBuilder);

            LiveTime = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            LiveTime.Tick += TimerTick;
            LiveTime.Start();
        }

        public override void Close()
        {
            // Null-conditional because the timer exists only after the row-model constructor;
            // stopping it ends the per-second notifications for the closed view.
            LiveTime?.Stop();
        }
    }
}
