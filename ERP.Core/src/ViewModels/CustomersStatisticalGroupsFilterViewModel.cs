/*
 * Defines what the statistical-group list can be filtered by: text contained in the code, text
 * contained in the description, and groups that have no child groups. The fields are built in
 * InitializeViewModel, and the labels are read from resources at that time. The base class
 * receives the callback that runs the filtering.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class CustomersStatisticalGroupsFilterViewModel : BaseFilterViewModel<CustomersStatisticalGroupModel, CustomersStatisticalGroup>
    {
        #region Constructors

        public CustomersStatisticalGroupsFilterViewModel(Action filter) : base(filter)
        {

        }
        #endregion Constructors
        #region Methods
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The lambdas refer to MixedFilterString instead of copying its value, so each query
            // uses the filter text that is current when it runs. The last field matches groups
            // whose ChildrenCustomersStatisticalGroups collection is empty.
            FilterableFields = new List<FilterableField<CustomersStatisticalGroup>> {
                new FilterableField<CustomersStatisticalGroup>(customersStatisticalGroup => customersStatisticalGroup.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<CustomersStatisticalGroup>(customersStatisticalGroup => customersStatisticalGroup.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"),false),
                new FilterableField<CustomersStatisticalGroup>(customersStatisticalGroup => !customersStatisticalGroup.ChildrenCustomersStatisticalGroups.Any(), App.Resources.GetByKey("CustomersStatisticalGroups.ShowGroupsWithoutChildrens.Text"),false,true)
                };
        }
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {

        }
        #endregion Methods
    }
}
