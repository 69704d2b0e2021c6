/*
 * Builds the searchable fields for problems. InitializeViewModel creates one filter model and
 * defines a predicate and a localized label for each field. It then publishes the model as
 * FilterModel and creates the advanced filter control on the UI thread. Free-text fields match the
 * shared MixedFilterString against titles, descriptions and related names. The other fields
 * compare a problem against values held in the filter model. The filter action given to the
 * constructor goes straight to the base class.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Problems;
using ERP.Database;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class ProblemsFilterViewModel : BaseFilterViewModel<ProblemModel, Problem>
    {

        //
        // CONSTRUCTORS
        //

        public ProblemsFilterViewModel(System.Action filter) : base(filter, true)
        {

        }


        //
        // METHODS
        //

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The predicates below capture this local instance, and the same object becomes
            // FilterModel, so the predicates read whatever values are later set on it when they
            // run.
            var filterModel = new ProblemFilterModel();

            // Fields that pass true as the third argument compare text with Contains against
            // MixedFilterString. Fields that pass false and true test the filter model, and each
            // lets every problem through while its filter value is null. Example: with StartDate
            // null, all problems pass the From field; with StartDate set, only problems dated on
            // or after it pass. The machine section field reads its id from filterModel.Entity,
            // not from a property on the model itself.
            FilterableFields = new()
            {
                new FilterableField<Problem>(
                    problem => problem.Title.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Title.Label"),
                true),

                new FilterableField<Problem>(
                    problem => problem.Description.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Description.Label"),
                    true),

                new FilterableField<Problem>(
                    problem => filterModel.StartDate == null || filterModel.StartDate != null && problem.Date >= filterModel.StartDate,
                    App.Resources.GetByKey("Entities.Default.Properties.From.Label"),
                    false,
                    true),

                new FilterableField<Problem>(
                    problem => filterModel.EndDate == null || filterModel.EndDate != null && problem.Date <= filterModel.EndDate,
                    App.Resources.GetByKey("Entities.Default.Properties.To.Label"),
                    false,
                    true),

                new FilterableField<Problem>(
                    problem => filterModel.MachineId == null || filterModel.MachineId != null && problem.MachineId == filterModel.MachineId,
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.Machine.Label"),
                    false,
                    true),

                new FilterableField<Problem>(
                    problem => problem.Machine.Description.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.MachineFilter.Label"),
                    true),

                new FilterableField<Problem>(
                    problem => filterModel.Entity.MachineSectionId == null || filterModel.Entity.MachineSectionId != null && problem.MachineSectionId == filterModel.Entity.MachineSectionId,
                    App.Resources.GetByKey("Entities.Problem.Properties.MachineSection.Label"),
                    false,
                    true),

                new FilterableField<Problem>(
                    problem => problem.MachineSection.Name.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Problem.Properties.MachineSectionName.Label"),
                    true),

                 new FilterableField<Problem>(
                    problem => problem.Solution.Title.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Problem.Properties.SolutionTitle.Label"),
                    true),

                 new FilterableField<Problem>(
                    problem => problem.Intervention.Title.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Problem.Properties.InterventionTitle.Label"),
                    true),

                new FilterableField<Problem>(
                    problem => filterModel.StateId == null || filterModel.StateId != null && problem.StateId == filterModel.StateId,
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.State.Label"),
                    false,
                    true),

                new FilterableField<Problem>(
                    problem => filterModel.PriorityId == null || filterModel.PriorityId != null && problem.PriorityId == filterModel.PriorityId,
                    App.Resources.GetByKey("Entities.Problem.Properties.Priority.Label"),
                    false,
                    true)
            };

            FilterModel = filterModel;


            // Dispatcher.Invoke builds ProblemsAdvancedFilter on the thread that owns the
            // application dispatcher and blocks until it is done, so AdvancedFilter is set when
            // this method returns.
            Application.Current.Dispatcher.Invoke((System.Action)(()
            => AdvancedFilter = new ProblemsAdvancedFilter(this)));
        }

        /// <summary>
        /// A culture change raises no notifications here. Labels read during InitializeViewModel
        /// keep their text until that method runs again.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {

        }
    }
}
