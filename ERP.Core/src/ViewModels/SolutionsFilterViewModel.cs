/*
 * Builds the filter definition for solutions: a list of predicates over Solution, each with a
 * localized label, plus a SolutionFilterModel that holds the advanced criteria and a
 * SolutionsAdvancedFilter bound to this view model. Text predicates read MixedFilterString and the
 * others read the filter model when each expression is evaluated, not when the list is built.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Solutions;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class SolutionsFilterViewModel : BaseFilterViewModel<SolutionModel, Solution>
    {
        public SolutionsFilterViewModel(Action filter) : base(filter)
        {
        }

        /// <summary>
        /// Инициализации модели "Solutions" для фильтрации.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            var filterModel = new SolutionFilterModel();

            // Each lambda closes over the local filterModel, the same instance later stored in
            // FilterModel, so edits made through FilterModel change what these expressions match.
            FilterableFields = new List<FilterableField<Solution>>
            {
                new FilterableField<Solution>(
                    solution => solution.Title.Contains(MixedFilterString),
                    App.Resources.GetByKey( "Entities.Default.Properties.Title.Label"),  true),
                new FilterableField<Solution>(
                    solution => solution.Description.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), true),
                new FilterableField<Solution>(
                    solution => filterModel.StartDate == null || (filterModel.StartDate != null
                        && solution.Date >= filterModel.StartDate),
                    App.Resources.GetByKey("Entities.Default.Properties.From.Label"), isAdvanced: true),
                new FilterableField<Solution>(
                    solution => filterModel.EndDate == null || (filterModel.EndDate != null
                        && solution.Date <= filterModel.EndDate),
                    App.Resources.GetByKey("Entities.Default.Properties.To.Label"), isAdvanced: true),
                new FilterableField<Solution>(
                    solution => filterModel.Entity.MachineId == null ||  (
                        filterModel.Entity.MachineId != null && solution.MachineId == filterModel.Entity.MachineId),
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.Machine.Label"), isAdvanced: true),
                new FilterableField<Solution>(
                    solution => solution.Machine.Description.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.MachineFilter.Label")),
                 new FilterableField<Solution>(
                     solution => filterModel.Entity.MachineSectionId == null || (
                        filterModel.Entity.MachineSectionId != null && solution.MachineSectionId == filterModel.Entity.MachineSectionId),
                     App.Resources.GetByKey("Entities.Problem.Properties.MachineSection.Label"), isAdvanced: true),
                new FilterableField<Solution>(
                    solution => solution.MachineSection.Name.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Problem.Properties.MachineSectionName.Label")),
            };

            // Set before the advanced filter is created, so the filter built below can already
            // read both the fields and the model on this view model.
            FilterModel = filterModel;

            // Настройка фильтра.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Invoke runs synchronously on the application dispatcher, so the method returns
                // only after AdvancedFilter is set.
                AdvancedFilter = new SolutionsAdvancedFilter(this);
            });
        }

        /// <summary>
        /// Left empty, so a culture change does nothing here and the labels keep the text looked up
        /// in InitializeViewModel.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
