/*
 * Runs the paginated, sortable list of problems. The constructor builds a query over
 * DbContext.Problems that eagerly includes the related machine, section, solution, intervention
 * and combo-box items. It also wires a filter view model whose changes rerun Filter, and it loads
 * the first page at once. Add and Edit open the ProblemAdd and ProblemEdit forms in separate
 * windows and pass this list to them. Delete reruns Filter after a successful delete, and
 * ReloadEntity reruns it after refreshing a problem from the database.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Problems;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class ProblemsEditableListViewModel : BaseEditableListViewModel<ProblemModel, Problem>
    {
        public ProblemsEditableListViewModel(bool shouldPaginate = true) : this(shouldPaginate, false)
        {
        }
        public ProblemsEditableListViewModel(bool shouldPaginate = true, bool isInterventionClosing = false) : base(shouldPaginate)
        {
            // The filter view model calls back into Filter, so each change to the filter criteria
            // reloads the list.
            FilterViewModel = new ProblemsFilterViewModel(() => Filter());

            // Navigation properties loaded with each problem. They cover the related entities the
            // sorter and the list rows read, such as the machine description and the state
            // resource key.
            List<string> includedProperties = new List<string>() { "Machine", "MachineSection", "Solution", "Intervention", "StateIdComboBoxItem", "PriorityIdComboBoxItem" };
            var queryBuilder = new QueryBuilder<Problem>(DbContext.Problems, null, null, null, includedProperties);
            // A predicate that accepts every row, so the default query excludes nothing.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Sortable columns. Date starts in descending order, and the state column sorts by
            // resource key rather than by translated text.
            Sorter<Problem> sorter = new Sorter<Problem>(new List<SortableField<Problem>>() {
                new SortableField<Problem>(entity => entity.UserId),
                new SortableField<Problem>(entity => entity.Title),
                new SortableField<Problem>(entity => entity.Description),
                new SortableField<Problem>(entity => entity.Date, SortDirection.Descending),
                new SortableField<Problem>(entity => entity.StateIdComboBoxItem.NameResourceKey),
                new SortableField<Problem>(entity => entity.Machine.Description),
                new SortableField<Problem>(entity => entity.MachineSection.Name),
                new SortableField<Problem>(entity => entity.Solution.Title),
                new SortableField<Problem>(entity => entity.Intervention.Title)
            });

            Paginator = new Paginator<Problem>(queryBuilder, 15, 7, sorter);
            // Loads the first page as soon as the list is constructed.
            Filter();
        }
        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);

            ProblemsEditableList userControl = new ProblemsEditableList();
            UserControl childUserControl = ContentPresenterTemplate.BuildContentPresenterTemplate(userControl);
            // Shows a new list control in a separate child window that opens maximized, with
            // SizeToContent turned off.
            WindowsManager.OpenWindow(new ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.Child(childUserControl) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "#Problemi");
        }
        public override ProblemModel ModelBuilder(Problem entity)
        {
            return new ProblemModel(entity);
        }

        public override void Add(object param)
        {
            // Opens the add form over a new, empty Problem and passes this list as its source.
            WindowsManager.OpenWindow(new AddWindow(new ProblemAdd(this, new ProblemModel(new Problem())), false), "Problems.ProblemAdd.Title.Label");
        }
        public override void Edit(ProblemModel model)
        {
            // Passes only the id, and the edit form loads the problem itself.
            WindowsManager.OpenWindow(new EditWindow(new ProblemEdit(this, model.Entity.Id), false), "Problems.ProblemEdit.Title.Label");
        }

        /// <summary>
        /// The deletion the list's command has had confirmed; the list is reloaded once the
        /// problem is gone.
        /// </summary>
        public override void Delete(ProblemModel model)
        {
            // The list is reloaded only when the model reports that the delete succeeded.
            if (model.Delete(DbContext))
                Filter();
        }

        public override void ReloadEntity(Problem entity)
        {
            // Looks only in the currently loaded page. Reading ModelsListAsync.Result blocks until
            // that task completes.
            var foundProblem = ModelsListAsync.Result.Where(x => x.Entity.Id == entity.Id).Select(x => x.Entity).FirstOrDefault();
            if (foundProblem != null)
            {
                // Overwrites the tracked entity's values with the database values. Each reference
                // is then loaded explicitly so the related names shown match the reloaded keys.
                DbContext.Entry(foundProblem).Reload();
                DbContext.Entry(foundProblem).Reference(x => x.StateIdComboBoxItem).Load();
                DbContext.Entry(foundProblem).Reference(x => x.PriorityIdComboBoxItem).Load();

                DbContext.Entry(foundProblem).Reference(x => x.Machine).Load();
                DbContext.Entry(foundProblem).Reference(x => x.MachineSection).Load();
                DbContext.Entry(foundProblem).Reference(x => x.Solution).Load();
                DbContext.Entry(foundProblem).Reference(x => x.Intervention).Load();
            }

            // Filter runs even when the problem is not on the current page.
            Filter();
        }
    }
}
