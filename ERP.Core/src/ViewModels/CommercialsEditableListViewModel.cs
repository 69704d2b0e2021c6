/*
 * Backs the paged, sortable, filterable list of commercials and opens the add, edit, delete,
 * undock and bulk-edit windows from it. The constructor wires the filter to re-run Filter and
 * builds a query over the Commercials set that starts with no restriction. It registers Code and
 * Description as sort fields, hands both to the paginator, attaches the list's action bar and
 * finally starts loading through ModelBuilder. Add gives the child view a blank model, while Edit
 * passes only the id so the edit view model loads the record itself.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.Commercials;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class CommercialsEditableListViewModel : BaseEditableListViewModel<CommercialModel, Commercial>
    {
        #region Attributes

        private DelegateCommand _bulkEditCommand;

        #endregion

        #region Accessors

        public DelegateCommand BulkEditCommand
        {
            get
            {
                if (_bulkEditCommand == null)
                {
                    // Created once on first read. The command is enabled only while the user has
                    // edit permission, as reported by CanBulkEdit.
                    _bulkEditCommand = new DelegateCommand(
                        param => OpenBulkEdit(),
                        param => CanBulkEdit()
                    );
                }

                return _bulkEditCommand;
            }
        }

        #endregion

        #region Constructors

        public CommercialsEditableListViewModel(bool shouldPaginate = true): base(shouldPaginate)
        {
            FilterViewModel = new CommercialsFilterViewModel(() => Filter());

            IQueryBuilder<Commercial> queryBuilder = new QueryBuilder<Commercial>(DbContext.Commercials);
            // An always-true default condition, so every commercial is returned unless the filter
            // adds more conditions.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            List<SortableField<Commercial>> sortableFields = new List<SortableField<Commercial>>
            {
                new SortableField<Commercial>(entity => entity.Code, 0),
                new SortableField<Commercial>(entity => entity.Description, 1)
            };

            Sorter<Commercial> sorter = new Sorter<Commercial>(sortableFields);
            Paginator = new Paginator<Commercial>(queryBuilder, 15, 7, sorter);

            EditableListActions = new CommercialsEditableListActions()
            {
                DataContext = this
            };
            // Started only after the paginator, sorter and actions are in place, turning each
            // loaded entity into a model with ModelBuilder.
            BuildListAsync(ModelBuilder);
        }

        #endregion

        #region Methods

        public override CommercialModel ModelBuilder(Commercial entity) => new CommercialModel(entity);

        public override void Add(object param)
        {
            WindowsManager.OpenWindow(new AddWindow(new CommercialAdd(this, new CommercialModel(new Commercial())), false), 
                "Commercials.CommercialAdd.Title.Label");
        }

        public override void Edit(CommercialModel model)
        {
            WindowsManager.OpenWindow(new EditWindow(new CommercialEdit(this, model.Entity.Id), false),
                "Commercials.CommercialEdit.Title.Label");
        }

        public override void Delete(CommercialModel model)
        {
            // The confirmation dialog gets its own delete view model tied back to this list, which
            // re-filters after deleting. The dialog is shown with an empty title.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog
            {
                DataContext = new CommercialDeleteViewModel(this, model)
            }), string.Empty);
        }

        public override void UndockEditableList(object param)
        {
            // The base handling runs first, then a new maximised window hosts a fresh list view.
            base.UndockEditableList(param);

            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new CommercialsEditableList()))
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual,
            },
                "Views.MainWindow.Menu.Items.Commercials.Text");
        }

        private bool CanBulkEdit()
        {
            return CanEditPermission;
        }

        private void OpenBulkEdit()
        {
            var window = new Child(new CommercialsCustomerBulkEdit()
            {
                DataContext = new CommercialsCustomerBulkEditViewModel()
            })
            {
                // Sized from the work area. For example, a 1920 by 1040 work area gives a window
                // of about 1181 by 936.
                WindowState = WindowState.Normal,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                SizeToContent = System.Windows.SizeToContent.Manual,
                Width = SystemParameters.WorkArea.Width * 0.615,
                Height = SystemParameters.WorkArea.Height * 0.9
            };
            WindowsManager.OpenWindow(window, "Default.Actions.BulkEdit.Text");
        }

        #endregion
    }
}
