/*
 * Drives the searchable, paged product group list, limited to the current user's product groups
 * when the user has any, and opens single groups for viewing or editing. Each query eagerly
 * includes the measure units, treatment item and product category. Four fields can be sorted, one
 * of them through the related category's Description. Sorting rebuilds the list, while
 * InitializeViewModel sets up the filter view model and paginator but loads no rows itself.
 */
namespace ERP.Core.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using ERP.Core.Helpers;
    using ERP.Core.Models;
    using ERP.Core.UserControls.ApplicationFunctionalities;
    using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
    using ERP.Core.UserControls.ProductGroups;
    using ERP.Database;
    using ERP.Domain.Components.Paginator;
    using ERP.Domain.Components.Queries;
    using ERP.Domain.Components.Sorter;

    public class ProductGroupsSearchListViewModel : BaseSearchListViewModel<ProductGroupModel, ProductGroup>
    {
        public override List<string> MenuItems => new List<string>
        {
            "ERP.Core.UserControls.ProductGroups.ProductGroupsEditableList"
        };

        public ProductGroupsSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow) { }
        public ProductGroupsSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow) { }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            this.FilterViewModel = new ERP.Core.ViewModels.ProductGroups.ProductGroupsFilterViewModel(this.Filter);

            // Navigation property names handed to the query builder as includes, among them
            // ProductCategory, whose Description is one of the sort fields.
            var includes = new List<string>
            {
                nameof(ProductGroup.MainMeasureUnit),
                nameof(ProductGroup.AlternativeMeasureUnit),
                nameof(ProductGroup.TreatmentIdComboBoxItem),
                nameof(ProductGroup.ProductCategory)
            };
            var queryBuilder = new QueryBuilder<ProductGroup>(base.DbContext.ProductGroups, includes: includes);
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Filter with user product groups.
            var userProductGroups = AuthenticationHelper.GetUserProductGroups();
            // An empty list adds no condition, so a user with no assigned groups sees every group;
            // with groups 3 and 8, only Ids 3 and 8 match.
            if (userProductGroups.Any())
            {
                queryBuilder.DefaultWhereExpressions.Add(entity => userProductGroups.Contains(entity.Id));
            }

            // Five rows per page and at most seven pages in the page display, with Description
            // given direction 1 and the other fields left at their default.
            this.Paginator = new Paginator<ProductGroup>(
                queryBuilder: queryBuilder,
                pageSize: 5,
                pagesDisplayLimit: 7,
                sorter: new Sorter<ProductGroup>(
                    sortableFields: new List<SortableField<ProductGroup>>
                    {
                        new SortableField<ProductGroup>(entity => entity.Code),
                        new SortableField<ProductGroup>(entity => entity.ExternalCode),
                        new SortableField<ProductGroup>(entity => entity.Description, direction: 1),
                        new SortableField<ProductGroup>(entity => entity.ProductCategory.Description)
                    }));
        }

        public override ProductGroupModel ModelBuilder(ProductGroup entity)
        {
            return new ProductGroupModel(entity);
        }

        public override void Open(ProductGroupModel model, bool canEdit)
        {
            DynaWindow dynaWindow = null;
            // canEdit only decides whether the ProductGroupEdit control opens in an EditWindow or
            // a ViewWindow.
            var lowerLevelList = new ProductGroupEdit(null, model.Entity.Id);
            if (canEdit)
            {
                dynaWindow = new EditWindow(lowerLevelList);
            }
            else
            {
                dynaWindow = new ViewWindow(lowerLevelList);
            }
            WindowsManager.OpenWindow(dynaWindow, "ProductGroups.ProductGroupEdit.Title.Label");
        }

        public override SearchListWindow GetSearchListWindow()
        {
            return new SearchListWindow(new ProductGroupsSearchList() { DataContext = this });
        }

        public override void Sort(SortableField<ProductGroup> sortableField)
        {
            // Passes the chosen field to the sorter with true, then reloads the list in the new
            // order.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
            BuildListAsync(ModelBuilder);
        }
    }
}
