/*
 * Backs the editable list of deposit locations. The constructor creates a filter view model whose
 * callback re-runs Filter. It builds a query over DbContext.DepositLocations that includes Deposit
 * and Machine, a sorter over five fields, and a paginator that combines them. It then starts
 * building the list through ModelBuilder. Add opens an add window on a new, unsaved entity. Edit
 * opens an edit window by id. Delete shows a confirmation dialog bound to a
 * DepositLocationDeleteViewModel. UndockEditableList reopens the list maximized in its own window.
 */
using ERP.Core.Helpers;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DepositLocations;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class DepositLocationsEditableListViewModel : BaseEditableListViewModel<DepositLocationModel, DepositLocation>
    {
        public DepositLocationsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            FilterViewModel = new DepositLocationsFilterViewModel(() => Filter());

            // Deposit and Machine are included so that the rows carry them. The
            // Deposit.Description and Machine.Code sort keys below read those navigations.
            List<string> includes = new List<string> { nameof(DepositLocation.Deposit), nameof(DepositLocation.Machine) };

            IQueryBuilder<DepositLocation> queryBuilder = new QueryBuilder<DepositLocation>(DbContext.DepositLocations, includes: includes);

            // This default expression matches every location, so the base query excludes nothing.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Code starts ascending, and the other four fields start with no direction. The
            // trailing 1 is passed only for Code and Description.
            List<SortableField<DepositLocation>> sortableFields = new List<SortableField<DepositLocation>>()
            {
                new SortableField<DepositLocation>(entity => entity.Code, SortDirection.Ascending, 1),
                new SortableField<DepositLocation>(entity => entity.Description, SortDirection.None, 1),
                new SortableField<DepositLocation>(entity => entity.LocationTypeIdComboBoxItem.SortIndex.ToString(), SortDirection.None),
                new SortableField<DepositLocation>(entity => entity.Deposit.Description, SortDirection.None),
                new SortableField<DepositLocation>(entity => entity.Machine.Code, SortDirection.None),
            };
            ISorter<DepositLocation> sorter = new Sorter<DepositLocation>(sortableFields);

            // The paginator takes the query builder and sorter built above, so both must exist
            // before this line.
            Paginator = new Paginator<DepositLocation>(queryBuilder, 15, 7, sorter);

            // A constructor cannot await, so the build is started here without waiting for it to
            // finish.
            BuildListAsync(ModelBuilder);
        }

        public override DepositLocationModel ModelBuilder(DepositLocation entity)
        {
            return new DepositLocationModel(entity);
        }

        /// <summary>
        /// A new DepositLocation is wrapped in a model and handed to the add control with this
        /// list. DepositLocationAddViewModel later saves that model.
        /// </summary>
        public override void Add(object param)
        {
            DepositLocation entity = new DepositLocation();
            DepositLocationModel model = new DepositLocationModel(entity);

            DepositLocationAdd userControl = new DepositLocationAdd(this, model);

            AddWindow addWindow = new AddWindow(userControl);

            WindowsManager.OpenWindow(addWindow, "DepositLocations.DepositLocationAdd.Title.Text");
        }

        /// <summary>
        /// Only the Id is passed, so the edit control works from that id rather than from this
        /// row's model instance.
        /// </summary>
        public override void Edit(DepositLocationModel model)
        {
            int entityId = model.Entity.Id;

            DepositLocationEdit userControl = new DepositLocationEdit(this, entityId);

            EditWindow editWindow = new EditWindow(userControl);

            WindowsManager.OpenWindow(editWindow, "DepositLocations.DepositLocationEdit.Title.Text");
        }

        /// <summary>
        /// The delete view model is set as the dialog's DataContext. After its base delete, it
        /// calls this list's Filter.
        /// </summary>
        public override void Delete(DepositLocationModel model)
        {
            ConfirmDeletionDialog confirmDeletionDialog = new ConfirmDeletionDialog();

            DepositLocationDeleteViewModel depositLocationDeleteViewModel = new DepositLocationDeleteViewModel(this, model);

            confirmDeletionDialog.DataContext = depositLocationDeleteViewModel;

            var contentPresenterTemplate = ContentPresenterTemplate.BuildContentPresenterTemplate(confirmDeletionDialog);

            ShowDialog(contentPresenterTemplate);
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);

            DepositLocationsEditableList userControl = new DepositLocationsEditableList();

            var contentPresenterTemplate = ContentPresenterTemplate.BuildContentPresenterTemplate(userControl);

            // With SizeToContent set to Manual, the content does not set the window's size, so the
            // maximized state holds.
            Child child = new Child(contentPresenterTemplate)
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual
            };

            WindowsManager.OpenWindow(child, "Views.MainWindow.Menu.Items.DepositLocations.Text");
        }
    }
}
