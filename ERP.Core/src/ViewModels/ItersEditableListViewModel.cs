/*
 * Paged, sortable list of iters with add, edit and delete actions. The constructor wires a filter
 * view model that re-runs Filter and a query builder over DbContext.Iters that loads each iter's
 * IterType. It also sets up a sorter over code, description and iter type description, plus a
 * paginator, then builds the first page through ModelBuilder. Add and Edit open separate windows,
 * while Delete shows a confirmation dialog whose view model refreshes this list.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.Iters;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    public class ItersEditableListViewModel : BaseEditableListViewModel<IterModel, Iter>
    {
        public ItersEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            FilterViewModel = new ItersFilterViewModel(() =>
            {
                this.Filter();
            });

            var list = new List<string>()
            {
                "IterType",
            };

            // The "IterType" entry makes the query load that navigation property, which the third
            // sort field reads.
            IQueryBuilder<Iter> queryBuilder = new QueryBuilder<Iter>(this.DbContext.Iters, null, null, null, list);

            // This default condition matches every iter.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            List<SortableField<Iter>> listSortableField = new List<SortableField<Iter>>()
                {
                    new SortableField<Iter>(entity => entity.Code, 0,0),
                    new SortableField<Iter>(entity => entity.Description,1,0),
                    new SortableField<Iter>(entity => entity.IterType.Description,0,0)
                };

            Sorter<Iter> sorter = new Sorter<Iter>(listSortableField);

            Paginator = new Paginator<Iter>(queryBuilder, 15, 7, sorter);

            this.BuildListAsync(ModelBuilder);
        }

        public override IterModel ModelBuilder(Iter entity)
        {
            return new IterModel(entity);
        }
        public override void Add(object param)
        {
            // A fresh Iter wrapped in a new IterModel is handed to the add control.
            WindowsManager.OpenWindow(new AddWindow(new IterAdd(this, new IterModel(new Iter())), false), "Iters.IterAdd.Title.Label");
        }
        public override void Edit(IterModel model)
        {
            // Only the Id is passed, so IterEditViewModel loads its own copy of the iter.
            WindowsManager.OpenWindow(new EditWindow(new IterEdit(this, model.Entity.Id), false), "Iters.IterEdit.Title.Label");
        }
        public override void Delete(IterModel model)
        {
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog
            {
                DataContext = new IterDeleteViewModel(this, model)
            }
            ), string.Empty);
        }
    }
}
