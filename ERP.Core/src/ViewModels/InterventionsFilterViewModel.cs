/*
 * Defines the filters for the interventions list. Each FilterableField pairs a predicate on
 * Intervention with a localized label. The text predicates match MixedFilterString with Contains.
 * The others read a single InterventionFilterModel that the lambdas capture, so changes to its
 * dates, machine, section or user apply the next time the predicates run, without rebuilding the
 * list. The filter callback is handed to the base class. InitializeViewModel also publishes the
 * filter model and builds the advanced-filter control on the UI thread.
 */
using ERP.Core.Models;
using System;
using ERP.Core.UserControls.ApplicationFunctionalities;
using System.ComponentModel;
using Infralution.Localization.Wpf;
using ERP.Core.UserControls.Interventions;
using System.Collections.Generic;
using ERP.Database;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels
{
    public class InterventionsFilterViewModel : BaseFilterViewModel<InterventionModel, Intervention>
    {

        #region Constructors

        public InterventionsFilterViewModel(Action filter) : base(filter, true)
        {

        }

        #endregion

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Every non-text predicate captures this local instance, and the same instance becomes
            // FilterModel. The advanced filter and the predicates therefore share it. Assigning a
            // different FilterModel later would leave the predicates reading this one.
            var filterModel = new InterventionFilterModel();
            // The entries passed false, true are exactly the ones that read filterModel. The rest
            // match the free text. Example: with StartDate null, the From predicate passes every
            // intervention; with StartDate set, only interventions dated on or after it pass.
            FilterableFields = new List<FilterableField<Intervention>>()
            {
                new FilterableField<Intervention>(intervention => intervention.Title.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Title.Label")),
                new FilterableField<Intervention>(intervention => filterModel.StartDate == null || (filterModel.StartDate != null &&  intervention.Date >= filterModel.StartDate), App.Resources.GetByKey("Entities.Default.Properties.From.Label"), false, true),
                new FilterableField<Intervention>(intervention => filterModel.EndDate == null || (filterModel.EndDate != null &&  intervention.Date <= filterModel.EndDate), App.Resources.GetByKey("Entities.Default.Properties.To.Label"), false, true),
                new FilterableField<Intervention>(intervention => filterModel.Entity.MachineId == null || (filterModel.Entity.MachineId != null && intervention.MachineId == filterModel.Entity.MachineId), App.Resources.GetByKey("Entities.ProductTransaction.Properties.Machine.Label"), false, true),
                new FilterableField<Intervention>(intervention => intervention.Machine.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.MachineFilter.Label")),
                new FilterableField<Intervention>(intervention => filterModel.Entity.MachineSectionId == null || (filterModel.Entity.MachineSectionId != null && intervention.MachineSectionId == filterModel.Entity.MachineSectionId), App.Resources.GetByKey("Entities.Problem.Properties.MachineSection.Label"), false, true),
                new FilterableField<Intervention>(intervention => intervention.MachineSection.Name.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Problem.Properties.MachineSectionName.Label")),
                new FilterableField<Intervention>(intervention => intervention.StateIdComboBoxItem.Name.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.State.Label")),
                new FilterableField<Intervention>(intervention => filterModel.Entity.UserId == null || (filterModel.Entity.UserId != null && filterModel.Entity.UserId == intervention.UserId), App.Resources.GetByKey("Entities.Intervention.Properties.Responsible.Label"), false, true),
            };
            FilterModel = filterModel;
            // The advanced filter is a WPF control, so it is created through the dispatcher.
            // Invoke blocks until the control exists, so AdvancedFilter is set when this method
            // returns.
            App.Current.Dispatcher.Invoke(() =>
            {
                AdvancedFilter = new InterventionsAdvancedFilter(this);
            });
        }

        /// <summary>
        /// Left empty, so the labels read from resources during InitializeViewModel are not rebuilt
        /// when the culture changes.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {

        }

    }
}
