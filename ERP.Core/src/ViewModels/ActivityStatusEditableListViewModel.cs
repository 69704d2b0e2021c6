/*
 * Builds the paged, sortable list of activity statuses and opens the add and edit windows for its
 * rows. The constructor wires up a filter view model that calls back into Filter, a query over
 * DbContext.ActivityStatus, a sorter on four columns and a paginator. It then starts loading the
 * list, and ModelBuilder turns each entity into a model.
 */
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Linq.Expressions;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.Models;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Interfaces.Queries;
using ERP.Database;
using ERP.Core.UserControls.ActivityStatus;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
	public class ActivityStatusEditableListViewModel : BaseEditableListViewModel<ActivityStatusModel, ActivityStatus>
	{
		#region Constructors

		[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Reviewed. Suppression is OK here.")]
		public ActivityStatusEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
		{
			{
				// The filter view model gets Filter as a callback, so changing a filter value
				// reloads the list.
				FilterViewModel = new ActivityStatusFilterViewModel(() => Filter());
                IQueryBuilder<ActivityStatus> queryBuilder = new QueryBuilder<ActivityStatus>(DbContext.ActivityStatus);

                // This always-true default condition keeps every activity status in the query
                // until filters narrow it.
                queryBuilder.DefaultWhereExpressions.Add(entity => true);



                
                var sortingFields = new List<SortableField<ActivityStatus>>()
                {
                    new SortableField<ActivityStatus>(entity => entity.Code),
new SortableField<ActivityStatus>(entity => entity.Description, 1),
new SortableField<ActivityStatus>(entity => entity.TypeIdComboBoxItem.Name),
new SortableField<ActivityStatus>(entity => entity.IsDefault)

                };
                var sorter = new Sorter<ActivityStatus>(sortingFields);
				Paginator = new Paginator<ActivityStatus>(queryBuilder, 15, 7, sorter);
				BuildListAsync(ModelBuilder);
			}
		}

		#endregion

		#region Methods
		public override ActivityStatusModel ModelBuilder(ActivityStatus entity)
		{
            return new ActivityStatusModel(entity);
		}

		public override void Add(object param)
		{
			// Adding starts from a fresh, empty entity wrapped in a model. The add view receives
			// this list so it can re-filter after saving.
			WindowsManager.OpenWindow(new AddWindow(new UserControls.ActivityStatus.ActivityStatusAdd(this, new ActivityStatusModel(new ActivityStatus()))), "ActivityStatus.ActivityStatusAdd.Title.Label");
		}

		public override void Edit(ActivityStatusModel model)
		{
			// Passes only the entity's Id to the edit view, not the row's model.
			WindowsManager.OpenWindow(new EditWindow(new UserControls.ActivityStatus.ActivityStatusEdit(this, model.Entity.Id)), "ActivityStatus.ActivityStatusEdit.Title.Label");
		}

		public override void Delete(ActivityStatusModel model)
		{
			
		}

        #endregion
        

    }
}
