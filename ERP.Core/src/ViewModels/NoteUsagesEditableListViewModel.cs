/*
 * Drives the paged, sortable note-usage list. The constructor installs a filter view model whose
 * callback calls Filter, then builds a QueryBuilder over DbContext.NoteUsages, a Sorter over the
 * name and display flags, and a Paginator, and starts the first load with ModelBuilder. Add and
 * Edit open windows that are handed this list instance, while filtering, paging and sorting come
 * from the base class.
 */
using System.Collections.Generic;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.NoteUsages;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;

namespace ERP.Core.ViewModels
{
    public class NoteUsagesEditableListViewModel : BaseEditableListViewModel<NoteUsageModel, NoteUsage>
    {
        public NoteUsagesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // bootstrap your view-model adding some redefinitions from the base template
            FilterViewModel = new NoteUsagesFilterViewModel(new System.Action(delegate { this.Filter(); }));

            // define your entire DB search universe from the row data of NoteUsage
            var searchPool = new QueryBuilder<NoteUsage>(DbContext.NoteUsages);

            // restrict your retrieved search universe with some default criteria
            // add default where expressions
            searchPool.DefaultWhereExpressions.Add(entity => true);

            // define the order from which the data should be sorted
            var sorter = new Sorter<NoteUsage>(new List<SortableField<NoteUsage>>()
                                                        {
                                                            new SortableField<NoteUsage>(entity => entity.Name, 1, (int)System.ComponentModel.ListSortDirection.Ascending),
                                                            new SortableField<NoteUsage>(entity => entity.IsPrintable),
                                                            new SortableField<NoteUsage>(entity => entity.ShouldShowPopup),
                                                            new SortableField<NoteUsage>(entity => entity.ShowInConversionScheduling),
                                                            new SortableField<NoteUsage>(entity => entity.ShowInConversionTerminal),
                                                            new SortableField<NoteUsage>(entity => entity.ShowInCorrugatorScheduling),
                                                            new SortableField<NoteUsage>(entity => entity.ShowInCorrugatorTerminal),
                                                            new SortableField<NoteUsage>(entity => entity.ShowOnPalletLabel),
                                                            new SortableField<NoteUsage>(entity => entity.ShowInMaterialPreparation),
                                                        });

            // pour it in your pagination model, with a limit per page of 15, so the maximum initial search universe
            Paginator = new Paginator<NoteUsage>(searchPool, 15, 7, sorter);

            // Loads the first page with the paginator and sorter configured above. The filter
            // callback reaches the base class's Filter, because this class does not override it.
            BuildListAsync(ModelBuilder);
        }

        public override NoteUsageModel ModelBuilder(NoteUsage entity)
        {
            // Wraps each already-loaded entity directly; no database access happens here.
            return new NoteUsageModel(entity);
        }

        public override void Add(object param)
        {
                // The new model wraps an unsaved NoteUsage; the string is the resource key for the
                // window title.
                WindowsManager.OpenWindow(new AddWindow(new NoteUsageAdd(this, new NoteUsageModel(new NoteUsage()))), "NoteUsages.NoteUsageAdd.Title.Label");
        }

        public override void Edit(NoteUsageModel model)
        {
                // Only the entity's id is handed over, not this list's model instance.
                WindowsManager.OpenWindow(new EditWindow(new NoteUsageEdit(this, model.Entity.Id)), "NoteUsages.NoteUsageEdit.Title.Label");
        }

        public override void Delete(NoteUsageModel model)
        {
        }
    }
}
