/*
 * Edits one problem and links it to a parent problem and to a solution, each picked from a search
 * list. Both list view models are created on first read, seeded with the entity's FatherProblemId
 * or SolutionId (0 when null) and the current window. Selection changes in the lists flow into the
 * entity through the two handlers, which copy the chosen entity and raise a change on Entity. When
 * SolutionId turns to 0, the entity's own Solution is added to the solution list and selected
 * instead. The Can methods allow opening an intervention or a solution only while that link is
 * null.
 */
using ERP.Core.Models;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class ProblemViewViewModel : BaseViewViewModel<ProblemModel, ERP.Database.Problem>
    {
        private ProblemsSearchListViewModel _problemsSearchListViewModel;
        private SolutionsSearchListViewModel _solutionsSearchListViewModel;

        public ProblemsSearchListViewModel ProblemsSearchListViewModel
        {
            get
            {
                if (_problemsSearchListViewModel == null)
                {
                    _problemsSearchListViewModel = new ProblemsSearchListViewModel(Model.Entity.FatherProblemId.GetValueOrDefault(), Window);
                }
                return _problemsSearchListViewModel;
            }
            set
            {
                _problemsSearchListViewModel = value;
            }
        }
        public SolutionsSearchListViewModel SolutionsSearchListViewModel
        {
            get
            {
                if (_solutionsSearchListViewModel == null)
                {
                    _solutionsSearchListViewModel = new SolutionsSearchListViewModel(Model.Entity.SolutionId.GetValueOrDefault(), Window, null);
                }
                return _solutionsSearchListViewModel;
            }
            set
            {
                _solutionsSearchListViewModel = value;
            }
        }

        public bool IsClosingIntervention { get; set; }
        public ERP.Database.Problem CachedProblem{ get; set; }

        public ProblemViewViewModel(Core.Interfaces.ViewModels.Lists.IEditableListViewModel<ProblemModel, ERP.Database.Problem> editableListViewModel, ProblemModel model) : base(editableListViewModel, model)
        {
            SourceEditableListViewModel = editableListViewModel;
            Model = model;
        }

        /// <summary>
        /// Reacts only to SolutionId; 0 here means the entity holds a solution that is not in the
        /// list yet.
        /// </summary>
        private void OnEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SolutionId")
            {
                if (Model.Entity.SolutionId == 0)
                {
                    var solutionModel = new SolutionModel(Model.Entity.Solution);
                    // Detaching first keeps the selection below from writing the same solution
                    // back into the entity; attaching again afterwards leaves the handler
                    // subscribed.
                    this.SolutionsSearchListViewModel.PropertyChanged -= OnSelectedSolutionModelPropertyChangedEventHandler;
                    this.SolutionsSearchListViewModel.ModelsList.Add(solutionModel);
                    this.SolutionsSearchListViewModel.SelectedModel = solutionModel;
                    this.SolutionsSearchListViewModel.PropertyChanged += OnSelectedSolutionModelPropertyChangedEventHandler;
                    // Raised by hand because the handler was detached when SelectedModel changed;
                    // the Solution and IsEditingSolution notices let bound views refresh.
                    this.SolutionsSearchListViewModel.NotifyPropertyChanged("SelectedModel");
                    Model.Entity.NotifyPropertyChanged("Solution");
                    NotifyPropertyChanged("IsEditingSolution");
                }
            }
        }
        /// <summary>
        /// Runs on any property change of the problem list. When its selected entity differs from
        /// the current parent, the parent, machine, section, title, priority and description are
        /// copied from it.
        /// </summary>
        private void OnSelectedProblemModelPropertyChangedEventHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any exception, such as a null SelectedModel or a sender of another type, ends the
            // copy silently; fields already assigned keep their new values.
            try
            {
                if ((sender as ProblemsSearchListViewModel).SelectedModel.Entity != Model.Entity.FatherProblem)
                {
                    Model.Entity.FatherProblem = this.ProblemsSearchListViewModel.SelectedModel.Entity;
                    Model.Entity.FatherProblemId = this.ProblemsSearchListViewModel.SelectedModel.Entity.Id;
                    Model.Entity.Machine = this.ProblemsSearchListViewModel.SelectedModel.Entity.Machine;
                    Model.Entity.MachineId = this.ProblemsSearchListViewModel.SelectedModel.Entity.MachineId;
                    Model.Entity.MachineSection = this.ProblemsSearchListViewModel.SelectedModel.Entity.MachineSection;
                    Model.Entity.MachineSectionId = this.ProblemsSearchListViewModel.SelectedModel.Entity.MachineSectionId;
                    Model.Entity.Title = this.ProblemsSearchListViewModel.SelectedModel.Entity.Title;
                    Model.Entity.PriorityIdComboBoxItem = this.ProblemsSearchListViewModel.SelectedModel.Entity.PriorityIdComboBoxItem;
                    Model.Entity.PriorityId = this.ProblemsSearchListViewModel.SelectedModel.Entity.PriorityId;
                    Model.Entity.Description = this.ProblemsSearchListViewModel.SelectedModel.Entity.Description;
                    // One change on Entity stands for all the copied fields.
                    Model.NotifyPropertyChanged("Entity");
                }
            }
            catch (Exception exception)
            {
            }
        }

        /// <summary>
        /// Same pattern for the solution list: only the solution and its id are copied, and only
        /// when the selection differs from the current solution.
        /// </summary>
        private void OnSelectedSolutionModelPropertyChangedEventHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                if ((sender as SolutionsSearchListViewModel).SelectedModel.Entity != Model.Entity.Solution)
                {
                    Model.Entity.Solution = this.SolutionsSearchListViewModel.SelectedModel.Entity;
                    Model.Entity.SolutionId = this.SolutionsSearchListViewModel.SelectedModel.Entity.Id;
                    Model.NotifyPropertyChanged("Entity");
                }
            }
            catch (Exception exception)
            {
            }
        }

        /// <summary>
        /// True only when SolutionId is null; a SolutionId of 0 counts as set and returns false.
        /// </summary>
        public bool CanOpenIntervention()
        {
            if (Model.Entity.SolutionId == null)
            {
                return true;
            }
            return false;
        }

        public void OpenIntervention()
        {
        }

        /// <summary>
        /// Mirrors CanOpenIntervention on InterventionId: true only when InterventionId is null.
        /// </summary>
        public bool CanOpenSolution()
        {
            if (Model.Entity.InterventionId == null)
            {
                return true;
            }
            return false;
        }
        public void OpenSolution()
        {
        }
    }
}
