/*
 * Builds the filter fields for check lists. Description, machine description and section name are
 * matched as text against MixedFilterString. Machine, machine section and type are matched as
 * exact selections read from one CheckListFilterModel. That same model is exposed as FilterModel,
 * and the filter callback is handed to the base class.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class CheckListsFilterViewModel : BaseFilterViewModel<CheckListModel, ERP.Database.CheckList>
    {
        public CheckListsFilterViewModel(Action filter) : base(filter, true) { }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Created before the field list because the selection lambdas capture this local. The
            // same object is then exposed as FilterModel, so values set on FilterModel.Entity are
            // what the predicates read when the filter runs.
            var filterModel = new CheckListFilterModel(null);

            this.FilterableFields = new List<FilterableField<CheckList>>
            {
                new FilterableField<CheckList>(checkList => checkList.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), true),
                new FilterableField<CheckList>(checkList => filterModel.Entity.MachineId == null || ((filterModel.Entity.MachineId != null) && checkList.MachineId == filterModel.Entity.MachineId), App.Resources.GetByKey("Entities.ProductTransaction.Properties.Machine.Label"), false, true),
                new FilterableField<CheckList>(checkList => checkList.Machine.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.MachineFilter.Label"), true),
                new FilterableField<CheckList>(checkList => filterModel.Entity.MachineSectionId == null || ((filterModel.Entity.MachineSectionId != null) && checkList.MachineSectionId == filterModel.Entity.MachineSectionId), App.Resources.GetByKey("Entities.Problem.Properties.MachineSection.Label"), false, true),
                new FilterableField<CheckList>(checkList => checkList.MachineSection.Name.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Problem.Properties.MachineSectionName.Label"), true),
                new FilterableField<CheckList>(checkList => filterModel.Entity.TypeId == null || ((filterModel.Entity.TypeId != null) && checkList.TypeId == filterModel.Entity.TypeId), App.Resources.GetByKey("Entities.CheckList.Properties.CheckListTypes.Label"), false, true),
            };

            this.FilterModel = filterModel;
        }

        #region DoNotDelete
        /// <summary>
        /// Empty override, so a change of the current culture runs no code here and the labels read
        /// in InitializeViewModel are not rebuilt.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
        }
        #endregion
    }
}
