/*
 * Drives the paged, sortable list of product groups and opens the add, edit, delete and undocked
 * windows for it. The constructor wires these pieces together: a filter view model that gets
 * Filter as its callback, a query over DbContext.ProductGroups, a sorter, a paginator, and an
 * export view model sharing that paginator. It then starts building the list with ModelBuilder.
 * Edit passes only the selected group's Id, so the edit dialog loads its own copy instead of
 * reusing the list's model.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class ProductGroupsEditableListViewModel : BaseEditableListViewModel<ProductGroupModel, ERP.Database.ProductGroup>
    {
        #region Constructors

        public ProductGroupsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            FilterViewModel = new ProductGroups.ProductGroupsFilterViewModel(Filter);
            // These include paths match the navigations read by the sort fields below.
            var includes = new List<string> { "MainMeasureUnit", "AlternativeMeasureUnit", "TreatmentIdComboBoxItem", "ProductCategory" };
            IQueryBuilder<ERP.Database.ProductGroup> queryBuilder = new QueryBuilder<ERP.Database.ProductGroup>(DbContext.ProductGroups, null, null, null, includes);
            // A condition that is always true, so the default query excludes no product group.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Sort fields match the list columns. Non-string values are sorted as text, so for
            // example SortIndex 10 sorts before 2. The list starts sorted by Description.
            List<SortableField<ERP.Database.ProductGroup>> sortableFields = new List<SortableField<ERP.Database.ProductGroup>>
            {
                new SortableField<ERP.Database.ProductGroup> (entity => entity.Code),
                new SortableField<ERP.Database.ProductGroup> (entity => entity.ExternalCode),
                new SortableField<ERP.Database.ProductGroup> (entity => entity.Description, SortDirection.Ascending),
                new SortableField<ERP.Database.ProductGroup> (entity => entity.IsUdcHandled.ToString()),
                new SortableField<ERP.Database.ProductGroup> (entity => entity.MainMeasureUnit.Description),
                new SortableField<ERP.Database.ProductGroup> (entity => entity.AlternativeMeasureUnit.Description),
                new SortableField<ERP.Database.ProductGroup> (entity => entity.TreatmentIdComboBoxItem.SortIndex.ToString()),
                new SortableField<ERP.Database.ProductGroup> (entity => entity.IsLabelRequired.ToString()),
                new SortableField<ERP.Database.ProductGroup> (entity => entity.ProductCategory.Description),
            };

            var sorter = new Sorter<ERP.Database.ProductGroup>(sortableFields);
            Paginator = new Paginator<ERP.Database.ProductGroup>(queryBuilder, 15, 7, sorter);
            // The export view model gets the same paginator object, so it shares the list's query
            // and sorter.
            DynaExportViewModel = new ProductGroups.ProductGroupsExportViewModel(Paginator as Paginator<ERP.Database.ProductGroup>);
            // Starts building the list, with ModelBuilder wrapping each ProductGroup row in a
            // ProductGroupModel.
            BuildListAsync(ModelBuilder);
        }

        #endregion

        #region Public methods

        public override ProductGroupModel ModelBuilder(ERP.Database.ProductGroup entity)
        {
            return new ProductGroupModel(entity);
        }

        /// <summary>
        /// Opens the add window on a new, unsaved ProductGroup entity. Passing this list lets the
        /// add dialog re-filter it after saving.
        /// </summary>
        public override void Add(object param)
        {
            WindowsManager.OpenWindow(new AddWindow(new UserControls.ProductGroups.ProductGroupAdd(this, new ProductGroupModel(new ERP.Database.ProductGroup())), false), "ProductGroups.ProductGroupAdd.Title.Label");
        }

        public override void Edit(ProductGroupModel model)
        {
            WindowsManager.OpenWindow(new EditWindow(new UserControls.ProductGroups.ProductGroupEdit(this, model.Entity.Id), false), "ProductGroups.ProductGroupEdit.Title.Label");
        }

        /// <summary>
        /// Shows a confirmation dialog whose data context is a ProductGroupDeleteViewModel for this
        /// list and model. The deletion itself happens there.
        /// </summary>
        public override void Delete(ProductGroupModel model)
        {
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog
            {
                DataContext = new ProductGroupDeleteViewModel(this, model)
            }), string.Empty);
        }

        /// <summary>
        /// The base undocking runs first. A maximized Child window with manual sizing then hosts a
        /// new ProductGroupsEditableList control.
        /// </summary>
        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new UserControls.ProductGroups.ProductGroupsEditableList())) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "Views.MainWindow.Menu.Items.ProductGroups.Text");
        }

        #endregion
    }
}
