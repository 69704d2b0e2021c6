/*
 * Drives the paged, sortable list of attachment types. The constructor wires a QueryBuilder over
 * DbContext.AttachmentTypes, a two-field Sorter and a Paginator, then starts the first load
 * through BuildListAsync, with ModelBuilder wrapping each entity. Add and Edit open windows that
 * are handed this list instance, and Delete shows a confirmation dialog backed by
 * AttachmentTypeDeleteViewModel. Filter, ChangePage and Sort all end in BuildListAsync.
 * ShowInputDialog asks for a Windows user name and pushes it onto every loaded entity so that
 * their readability and writability flags re-evaluate.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.AttachmentTypes;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using Page = ERP.Domain.Components.Paginator.Page;

namespace ERP.Core.ViewModels
{
    public class AttachmentTypesEditableListViewModel : BaseEditableListViewModel<AttachmentTypeModel, AttachmentType>
    {
        /// <summary>
        /// Defaults on first read to an AttachmentTypesEditableListActions control. The setter
        /// replaces it and raises change notification, so a bound view swaps the control.
        /// </summary>
        private UserControl _editableListActions;

        public override UserControl EditableListActions
        {
            get
            {
                if (_editableListActions == null)
                {
                    _editableListActions = new AttachmentTypesEditableListActions();
                }

                return _editableListActions;
            }
            set
            {
                _editableListActions = value;

                NotifyPropertyChanged(nameof(EditableListActions));
            }
        }


        private DelegateCommand _inputDialogCommand;
        public DelegateCommand InputDialogCommand
        {
            get
            {
                if (_inputDialogCommand == null)
                {
                    // The command only starts ShowInputDialog; the dialog continues asynchronously
                    // after the command's execute call returns.
                    _inputDialogCommand = new DelegateCommand(x => ShowInputDialog());
                }

                return _inputDialogCommand;
            }
        }

        public AttachmentTypesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // define your entire DB search universe from the row data of AttachmentType
            var searchPool = new QueryBuilder<AttachmentType>(DbContext.AttachmentTypes);

            // restrict your retrieved search universe with some default criteria
            // add default where expressions
            searchPool.DefaultWhereExpressions.Add(entity => true);

            // define the order from which the data should be sorted
            var sorter = new Sorter<AttachmentType>(new List<SortableField<AttachmentType>>()
            {
                new SortableField<AttachmentType>(entity => entity.Name, 1, (int)ListSortDirection.Ascending),
                new SortableField<AttachmentType>(entity => entity.AbsoluteBasePath, 0, (int)ListSortDirection.Ascending),
            });

            // pour it in your pagination model, with a limit per page of 15, so the maximum initial search universe
            Paginator = new Paginator<AttachmentType>(searchPool, 15, 7, sorter);

            // Loads the first page with the paginator, sorter and default criteria set up above;
            // ModelBuilder turns each entity into a model.
            BuildListAsync(ModelBuilder);
        }

        private string _selectedWindowsUser;
        /// <summary>
        /// Plain bindable property; the setter raises change notification on every assignment, even
        /// when the value is unchanged.
        /// </summary>
        public string SelectedWindowsUser
        {
            get { return _selectedWindowsUser; }
            set 
            { 
                _selectedWindowsUser = value; 
                NotifyPropertyChanged(nameof(SelectedWindowsUser));
            }
        }
        
        public override AttachmentTypeModel ModelBuilder(AttachmentType entity)
        {
            // Wraps the already-loaded entity directly; no database access happens here.
            return new AttachmentTypeModel(entity);
        }

        public override void Add(object param)
        {
            // The new model wraps an unsaved AttachmentType; the string is a resource key for the
            // window title.
            WindowsManager.OpenWindow(new AddWindow(new AttachmentTypeAdd(this, new AttachmentTypeModel(new AttachmentType()))),
                "Attachment.AttachmentTypeAdd.Title.Label");
        }

        public override void Edit(AttachmentTypeModel model)
        {
            // Only the entity's id is handed over, not the model instance shown in this list.
            WindowsManager.OpenWindow(new EditWindow(new AttachmentTypeEdit(this, model.Entity.Id)),
                "Attachment.AttachmentTypeEdit.Title.Label");
        }

        public override void Delete(AttachmentTypeModel model)
        {
            // The confirmation dialog's DataContext receives both this list and the row's model,
            // so the delete view model can act on both.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog
            {
                DataContext = new AttachmentTypeDeleteViewModel(this, model)
            }), string.Empty);
        }

        public override void Filter()
        {
            // Without a paginator the call does nothing, whereas Sort dereferences Paginator
            // unconditionally.
            if (Paginator != null)
            {
                // reset default criteria
                Paginator.QueryBuilder.ResetDefaults();

                // define if there is a filter to apply together with default criteria
                var criteria = new List<System.Linq.Expressions.Expression<System.Func<AttachmentType, bool>>>();

                Page page = null;
                // type of filter: mixed
                var parameterList = new List<string>
                        {
                            ""
                        };

                // Each entry of parameterList becomes one Name.Contains criterion. Since C# 5,
                // each foreach iteration gets its own mixedFilter variable, so every lambda keeps
                // its own value.
                foreach (var mixedFilter in parameterList)
                {
                    System.Linq.Expressions.Expression<System.Func<AttachmentType, bool>> expression =
                        entity => entity.Name.Contains(mixedFilter);

                    criteria.Add(expression);
                }

                // Any filter run restarts at the first page, so an earlier page number cannot
                // point past the new result set.
                page = Page.FirstPage;

                BuildListAsync(ModelBuilder, page, criteria);
            }
        }

        public override void ChangePage(Page page)
        {
            // Only the requested page is passed; no criteria list is given on this path.
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<AttachmentType> sortableField)
        {
            // The paginator's own sorter is updated before the reload, so BuildListAsync sees the
            // new direction.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);

            BuildListAsync(ModelBuilder);
        }
        
        public async Task ShowInputDialog()
        {
            // The title comes from resources, and the literal is the message text of the MahApps
            // input dialog, shown over the main window cast to MetroWindow.
            var windowsUser = await MahApps.Metro.Controls.Dialogs.DialogManager.ShowInputAsync(Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow,
                                                                                     App.Resources.GetByKey("EditableList.EditableAction.SelectWindowsUser.Label"), "username@domain");
            
            // propagate custom windows user and refresh the IsReadable and IsWriteable flags
            foreach (var attachmentType in ModelsListAsync.Result)
            {
                // ModelsListAsync.Result in the loop header waits until the current list has
                // finished building; only the models in that list receive the name.
                attachmentType.Entity.CustomWindowsUsername = windowsUser;

                attachmentType.Entity.NotifyPropertyChanged(nameof(AttachmentType.IsReadable));
                attachmentType.Entity.NotifyPropertyChanged(nameof(AttachmentType.IsWriteable));
            }
        }
    }
}
