/*
 * List of interventions with filtering, sorting and paging. The constructor wires a filter view
 * model whose callback re-filters, a query builder over DbContext.Interventions that eager-loads
 * machine, section, state, the rows with their product, order and contract rows, and the checklist
 * rows with their products. It also sets up a sorter on title and descriptions and a paginator,
 * then loads the list once. Add and Edit open dialog windows, undocking opens the list in a
 * maximized child window, and Delete and ReloadEntity re-run the filter so the page matches the
 * database.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Interventions;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using ERP.Domain.Components.Sorter;
using static ERP.Domain.Components.Paginator.Paginator<object>;

namespace ERP.Core.ViewModels
{
    public class InterventionsEditableListViewModel : BaseEditableListViewModel<InterventionModel, Intervention>
    {
        // Constructors //
        public InterventionsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Filter
            this.FilterViewModel = new InterventionsFilterViewModel(() =>
            {
                // Any change reported by the filter view model re-runs the query.
                this.Filter();
            });


            // Query builder
            List<string> includedProperties = new List<string>
            {
                nameof(Intervention.Machine),
                nameof(Intervention.MachineSection),
                nameof(Intervention.StateIdComboBoxItem),

                nameof(Intervention.InterventionRows) + "." + nameof(InterventionRow.Product),
                nameof(Intervention.InterventionRows) + "." + nameof(InterventionRow.PurchaseOrderRow),
                nameof(Intervention.InterventionRows) + "." + nameof(InterventionRow.PurchaseContractRow),

                nameof(Intervention.InterventionCheckList) + "." + nameof(InterventionCheckList.InterventionCheckListRows) + "." + nameof(InterventionCheckListRow.Product),
            };
            // Dotted paths load nested navigations; for example InterventionRows.Product loads
            // each row's product along with the intervention.
            IQueryBuilder<Intervention> queryBuilder = new QueryBuilder<Intervention>(this.DbContext.Interventions,
                null, null, null, includedProperties);
            // The default condition matches every intervention, so the unfiltered list shows them
            // all.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);


            // Sorter
            var sortableFields = new List<SortableField<Intervention>>()
            {
                new SortableField<Intervention>(entity => entity.Title, 0, 0),
                new SortableField<Intervention>(entity => entity.ToDoDescription, 1, 0),
                new SortableField<Intervention>(entity => entity.DoneDescription, 1, 0),
            };
            var sorter = new Domain.Components.Sorter.Sorter<Intervention>(sortableFields);


            // Paginator
            this.Paginator = new Paginator<Intervention>(queryBuilder, 15, 7, sorter);
            // Runs last, after Paginator is assigned, so the first load uses the query builder and
            // sorter built above.
            this.Filter();
        }


        // Methods //
        public override InterventionModel ModelBuilder(Intervention entity) => new InterventionModel(entity);

        public override void Add(object param)
        {
            // A fresh Intervention wrapped in a model is handed to the add control; Edit passes
            // only the Id, not the listed entity.
            var interventionAdd = new InterventionAdd(this, new InterventionModel(new Intervention()));
            WindowsManager.OpenWindow(new AddWindow(interventionAdd), "Interventions.InterventionAdd.Title.Label");
        }
        public override void Edit(InterventionModel model)
        {
            var interventionEdit = new InterventionEdit(this, model.Entity.Id);
            WindowsManager.OpenWindow(new EditWindow(interventionEdit), "Interventions.InterventionEdit.Title.Label");
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);

            // A new list control is wrapped in a content presenter and shown in a maximized Child
            // window with manual sizing.
            InterventionsEditableList interventionsEditableList = new InterventionsEditableList();
            var contentPresenter = ContentPresenterTemplate.BuildContentPresenterTemplate(interventionsEditableList);
            Child child = new Child(contentPresenter)
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            };

            WindowsManager.OpenWindow(child, "Views.MainWindow.Menu.Items.Interventions.Text");
        }

        /// <summary>
        /// The deletion the list's command has had confirmed; the list is reloaded once the
        /// intervention is gone.
        /// </summary>
        public override void Delete(InterventionModel model)
        {
            // The list is reloaded only when the model reports that the deletion went through.
            if (model.Delete(DbContext))
                Filter();
        }

        public override void ReloadEntity(Intervention entity)
        {
            // Result blocks until the list task completes; the match is null when the entity is
            // not in the loaded list.
            Intervention editableListIntervention = ModelsListAsync.Result
                .Where(x => x.Entity.Id == entity.Id)
                .Select(x => x.Entity)
                .FirstOrDefault();
            
            if (editableListIntervention != null)
            {
                // Reload refreshes the entity's values from the database, then the three
                // references the list displays are loaded explicitly.
                this.DbContext.Entry(editableListIntervention).Reload();

                // Cargo las propiedades navegables necesarias
                this.DbContext.Entry(editableListIntervention).Reference(x => x.StateIdComboBoxItem).Load();
                this.DbContext.Entry(editableListIntervention).Reference(x => x.Machine).Load();
                this.DbContext.Entry(editableListIntervention).Reference(x => x.MachineSection).Load();
            }
            

            // Runs whether or not the entity was found in the list.
            this.Filter();
        }
    }
}
