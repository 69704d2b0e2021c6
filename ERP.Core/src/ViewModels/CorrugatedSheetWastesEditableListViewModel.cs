/*
 * Shows corrugated sheet wastes as a paged, sortable, filterable list and opens the windows that
 * add, edit or undock it. The constructor wires a filter view model whose callback runs Filter,
 * and a query over the CorrugatedSheetWastes set ordered by QuantityM2. It adds a paginator with
 * two sortable fields, then starts loading the list.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CorrugatedSheetWastes;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class CorrugatedSheetWastesEditableListViewModel : BaseEditableListViewModel<CorrugatedSheetWasteModel, CorrugatedSheetWaste>
    {
        public CorrugatedSheetWastesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The lambda defers the call, so Filter runs on this instance each time the filter
            // view model invokes its callback.
            FilterViewModel = new CorrugatedSheetWastesFilterViewModel(() => Filter());

            IQueryBuilder<CorrugatedSheetWaste> queryBuilder = new QueryBuilder<CorrugatedSheetWaste>(DbContext.CorrugatedSheetWastes);
            // An always-true predicate, so the default condition excludes no row.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            queryBuilder.DefaultOrderAscExpressions.Add(x => x.QuantityM2);

            Paginator = new Paginator<CorrugatedSheetWaste>(queryBuilder, 15, 7, new Sorter<CorrugatedSheetWaste>(new List<SortableField<CorrugatedSheetWaste>>()
            {
              new SortableField<CorrugatedSheetWaste>(entity => entity.QuantityM2, 1, 0),
              new SortableField<CorrugatedSheetWaste>(entity => entity.WastePercentage, 0, 0),
            }));

            // Started last, once the query builder, paginator and filter view model exist.
            // ModelBuilder wraps each loaded entity in a CorrugatedSheetWasteModel.
            BuildListAsync(ModelBuilder);
        }

        public override CorrugatedSheetWasteModel ModelBuilder(CorrugatedSheetWaste entity) => new CorrugatedSheetWasteModel(entity);

        /// <summary>
        /// Opens the add form on a model wrapping a new, empty entity and hands it this list view
        /// model.
        /// </summary>
        public override void Add(object param) => WindowsManager.OpenWindow(new AddWindow(new CorrugatedSheetWasteAdd(this, new CorrugatedSheetWasteModel(new CorrugatedSheetWaste())), false), "CorrugatedSheetWastes.CorrugatedSheetWasteAdd.Title.Label");

        /// <summary>
        /// Passes only the entity Id, not the model, so the edit form works from the Id rather than
        /// from the instance shown in the list.
        /// </summary>
        public override void Edit(CorrugatedSheetWasteModel model) => WindowsManager.OpenWindow(new EditWindow(new CorrugatedSheetWasteEdit(this, model.Entity.Id), false), "CorrugatedSheetWastes.CorrugatedSheetWasteEdit.Title.Label");

        public override void Delete(CorrugatedSheetWasteModel model) { }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);

            // After the base step, opens a separate maximized window with manual sizing that hosts
            // a new instance of the list view.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new CorrugatedSheetWastesEditableList())) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "Views.MainWindow.Menu.Items.CorrugatedSheetWastes.Text");
        }
    }
}
