/*
 * Backs the paged cost-center list. The constructor wires a filter view model, an unfiltered query
 * over the CostCenters set, a default sort and a paginator, then starts building the first page
 * with ModelBuilder wrapping each entity. Add and Edit open separate windows that receive this
 * list view model.
 */
using System.Collections.Generic;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CostCenters;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using MahApps.Metro.Controls.Dialogs;
using ERP.Core.UserControls.ApplicationFunctionalities;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.CostCenters
{
    public class CostCentersEditableListViewModel : BaseEditableListViewModel<CostCenterModel, CostCenter>
    {
        public CostCentersEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            FilterViewModel = new CostCentersFilterViewModel(Filter);

            var query = new QueryBuilder<CostCenter>(
                                DbContext.CostCenters);

            // Matches every row, so the list starts unfiltered.
            query.DefaultWhereExpressions.Add(
                entity => true);

            // Four sortable fields; only Code is passed the extra argument 1, and the others use
            // the constructor's default.
            var defaultSorter = new Sorter<CostCenter>(
                new List<SortableField<CostCenter>>
                {
                    new SortableField<CostCenter>(entity => entity.Code, 1),
                    new SortableField<CostCenter>(entity => entity.Description),
                    new SortableField<CostCenter>(entity => entity.Department),
                    new SortableField<CostCenter>(entity => entity.Plant)
                });

            Paginator = new Paginator<CostCenter>(
                query,
                pageSize: 15,
                pagesDisplayLimit: 7,
                sorter: defaultSorter);

            // Started without await, so the constructor returns before the first page has been
            // loaded.
            BuildListAsync(ModelBuilder);
        }

        public override CostCenterModel ModelBuilder(CostCenter entity = null)
        {
            return new CostCenterModel(entity);
        }

        public override void Add(object param)
        {
            // A fresh, unsaved CostCenter is wrapped for the add form; the second argument is the
            // resource key for the window title.
            WindowsManager.OpenWindow(new AddWindow(new CostCenterAdd(this, new CostCenterModel(new CostCenter()))), "CostCenters.CostCenterAdd.Title.Label");
        }

        public override void Edit(CostCenterModel model)
        {
            // Only the entity id is passed to the edit control, not the list's model.
            WindowsManager.OpenWindow(new EditWindow(new CostCenterEdit(this, model.Entity.Id)), "CostCenters.CostCenterEdit.Title.Label");
        }

        public override void Delete(CostCenterModel model)
        {
        }
    }
}
