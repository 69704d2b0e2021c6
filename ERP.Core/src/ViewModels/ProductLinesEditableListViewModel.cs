/*
 * Builds a paged, sortable list of product lines and opens windows to add a line, edit a line, or
 * show the list undocked in its own window. The constructor sets up four things in order: the
 * filter view model, a query over DbContext.ProductLines, the sorter, and the paginator. Only
 * after that does it call BuildListAsync, passing ModelBuilder, which wraps each ProductLine
 * entity in a ProductLineModel.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductLines;
using ERP.Core.ViewModels.ProductLines;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class ProductLinesEditableListViewModel : BaseEditableListViewModel<ProductLineModel, ProductLine>
    {

        #region Constructors

        //-----------------------  Constructors
        public ProductLinesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The filter view model gets a callback instead of a reference to this class, so a
            // filter change calls back into this list's Filter.
            FilterViewModel = new ProductLinesFilterViewModel(() => Filter());

            var query = new QueryBuilder<ProductLine>(DbContext.ProductLines);
            // An always-true predicate is the default condition, so by default no product line is
            // excluded.
            query.DefaultWhereExpressions.Add(entity => true);
            // Code, ExternalCode and Description can be sorted on. Code and Description also get a
            // second argument, which ExternalCode does not.
            var sorters = new Sorter<ProductLine>(new List<SortableField<ProductLine>> {
                new SortableField<ProductLine>(entity => entity.Code, 0),
                new SortableField<ProductLine>(entity => entity.ExternalCode),
                new SortableField<ProductLine>(entity => entity.Description, 1)
            });
            // FilterViewModel and Paginator are assigned before BuildListAsync runs, so both exist
            // when the list is first built.
            Paginator = new Paginator<ProductLine>(query, 15, 7, sorters);

            BuildListAsync(ModelBuilder);
        }

        #endregion Constructors

        #region Public - Event Handlers

        //-----------------------  Public - Event Handlers
        public override ProductLineModel ModelBuilder(ProductLine entity = null)
        {
            // With the default argument, the model is created around a null entity.
            return new ProductLineModel(entity);
        }

        public override void Edit(ProductLineModel model)
        {
            // The edit control is given this list and only the entity's Id, not the model itself.
            var editControl = new ProductLineEdit(this, model.Entity.Id);
            var editWindow = new EditWindow(editControl);
            WindowsManager.OpenWindow(editWindow, "ProductLines.ProductLineEdit.Title.Label");
        }

        public override void Add(object param)
        {
            // Adding starts from a new ProductLine that has not been saved, wrapped in a fresh
            // model.
            var addControl = new ProductLineAdd(this, new ProductLineModel(new ProductLine()));
            var addWindow = new AddWindow(addControl);
            WindowsManager.OpenWindow(addWindow, "ProductLines.ProductLineAdd.Title.Label");
        }

        public override void Delete(ProductLineModel model)
        {

        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);
            // After the base handling, a new ProductLinesEditableList view is wrapped in a content
            // presenter and hosted in a Child window. That window is maximized, and its size does
            // not follow its content.
            var editableListTemplate = ContentPresenterTemplate.BuildContentPresenterTemplate(new ProductLinesEditableList());
            var child = new Child(editableListTemplate)
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };
            WindowsManager.OpenWindow(child, "Views.MainWindow.Menu.Items.ProductLines.Text");
        }

        #endregion Public - Event Handlers

    }
}
