/*
 * The query eager-loads Product and Supplier, skips deleted requirements, and sorts by delivery
 * date descending with Id as the second key. Every change runs BuildListAsync again: after a
 * successful delete, on a page change with the requested page, and after a sort has toggled the
 * field's direction. Add opens a window on a new, empty requirement and hands it this list. Edit
 * builds its window through the requirements view's helper.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Requirements;
using ERP.Core.ViewModels.RequirementsViews;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using Page = ERP.Domain.Components.Paginator.Page;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Paged list of the requirements that are not deleted, latest delivery date first. Its edit
    /// and view windows are the requirements view's, so both lists open a requirement alike.
    /// </summary>
    public class RequirementsEditableListViewModel : BaseEditableListViewModel<RequirementModel, Requirement>
    {
        public RequirementsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            List<string> includes = new List<string>
            {
                nameof(Requirement.Product),
                nameof(Requirement.Supplier)
            };
            IQueryBuilder<Requirement> queryBuilder = new QueryBuilder<Requirement>(DbContext.Requirements, null, null, null, includes);
            queryBuilder.DefaultWhereExpressions.Add(entity => !entity.IsDeleted);

            List<SortableField<Requirement>> sortableFields = new List<SortableField<Requirement>>
            {
                new SortableField<Requirement>(entity => entity.DeliveryDate, SortDirection.Descending),
                new SortableField<Requirement>(entity => entity.Id, SortDirection.Descending, 1)
            };
            Paginator = new Paginator<Requirement>(queryBuilder, 15, 7, new Sorter<Requirement>(sortableFields));

            BuildListAsync(ModelBuilder);
        }

        /// <summary>
        /// Calling ModelBuilder with no argument passes null to RequirementModel.
        /// </summary>
        public override RequirementModel ModelBuilder(Requirement entity = null)
        {
            return new RequirementModel(entity);
        }

        public override void Add(object param)
        {
            // The list itself is handed to the add control together with a model wrapping a blank
            // Requirement.
            WindowsManager.OpenWindow(new AddWindow(new RequirementAdd(this, new RequirementModel(new Requirement())), false), "Requirements.RequirementAdd.Title.Label");
        }

        public override void Edit(RequirementModel model)
        {
            // The edit window is built from the entity's id, not from the list's model, and gets
            // this list as well.
            WindowsManager.OpenWindow(RequirementsViewListViewModel.GetEditWindow(model.Entity.Id, this), "Requirements.RequirementEdit.Title.Label");
        }

        public override void Delete(RequirementModel model)
        {
            // A fresh model is used only to delete by id and is disposed afterwards; the list is
            // rebuilt only when Delete reports success.
            using (var deleteModel = new RequirementModel())
            {
                if (deleteModel.Delete(model.Entity.Id, DbContext))
                {
                    BuildListAsync(ModelBuilder);
                }
            }
        }

        public override void ChangePage(Page page)
        {
            // Only this path passes a page; the other rebuilds call BuildListAsync without one.
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<Requirement> sortableField)
        {
            // The sorter's directions are updated first so the rebuilt query uses the new order.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }
    }
}
