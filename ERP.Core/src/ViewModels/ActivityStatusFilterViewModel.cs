/*
 * Supplies the filter for activity status lists. It defines two fields, code and description, and
 * each one matches entities whose value contains the shared MixedFilterString. Their labels come
 * from localized resources, and both fields are active and advanced. The culture-change handler is
 * overridden with an empty body, so it does nothing here.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
	public class ActivityStatusFilterViewModel : BaseFilterViewModel<ActivityStatusModel, ActivityStatus>
	{
		public ActivityStatusFilterViewModel(Action filter) : base(filter, true)
		{
		}

		/// <summary>
		/// shouldLoadAdvancedFilters is never read, so both fields are built on every call.
		/// </summary>
		public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
		{
			FilterableFields = new List<FilterableField<ActivityStatus>>
			{
				new FilterableField<ActivityStatus>(
					predicate: activityStatus => activityStatus.Code.Contains(MixedFilterString),
					fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.Code.Label"),
					isActive: true,
					isAdvanced: true),
				new FilterableField<ActivityStatus>(
					predicate: activityStatus => activityStatus.Description.Contains(MixedFilterString),
					fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.Description.Label"),
					isActive: true,
					isAdvanced: true)
			};

		}
		protected override void OnCurrentCulturePropertyChangedEventHandler(object target, global::System.ComponentModel.PropertyChangedEventArgs args)
		{
		}
	}
}
