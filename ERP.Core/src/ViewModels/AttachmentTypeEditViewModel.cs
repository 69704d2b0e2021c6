/*
 * Backs the dialog that edits one existing attachment type. The constructor loads the entity by id
 * into Model through the view model's DbContext. The bound properties then supply combo items, a
 * folder-picker command and an inner list of linking rules over that same entity. SaveAsync writes
 * through Model.Save and, on success, refreshes the source list before queuing a message on the
 * window, while CancelAsync re-reads the entity from the database. The combo dictionaries, the
 * command and the inner list are each built on first access and cached for the life of the view
 * model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Sorter;
using ERP.Core.ViewModels.AttachmentTypeLinkingRules;
using MaterialDesignThemes.Wpf;

namespace ERP.Core.ViewModels
{
    public class AttachmentTypeEditViewModel : BaseEditViewModel<AttachmentTypeModel, AttachmentType>
    {
        /// <summary>
        /// Created on first read of ShowDialogCommand and reused afterwards, so every binding
        /// shares one command instance.
        /// </summary>
        private DelegateCommand _showDialogCommand;
        /// <summary>
        /// Created once in the constructor; ShowDialog hands it the current Model.Path and keeps
        /// whatever comes back.
        /// </summary>
        private Domain.Components.FolderPicker _folderPicker;

        public DelegateCommand ShowDialogCommand
        {
            get
            {
                if (_showDialogCommand == null)
                {
                    _showDialogCommand = new DelegateCommand(param => ShowDialog(param));
                }

                return _showDialogCommand;
            }
        }



        /// <summary>
        /// Combo items are built once per dialog, mapping every JalvovikIOPdf value to its own enum
        /// name as the display text.
        /// </summary>
        private Dictionary<JalvovikIOPdf, string> _jalvovikIOPdfComboItems;
        public Dictionary<JalvovikIOPdf, string> JalvovikIOPdfComboItems
        {
            get
            {
                if (_jalvovikIOPdfComboItems == null)
                {
                    // Built only while the field is still null, so the enum is enumerated once per
                    // view model instance.
                    _jalvovikIOPdfComboItems = Domain.Utilities.Enums.EnumExtensions.GetAllItems<JalvovikIOPdf>()
                        .Select(x => new { Key = x, Value = Enum.GetName(typeof(JalvovikIOPdf), x) })
                        .ToDictionary(x => x.Key, x => x.Value);
                }

                return _jalvovikIOPdfComboItems;
            }
        }

        private Dictionary<string, string> _tableComboItems;
        public Dictionary<string, string> TableComboItems
        {
            get
            {
                if (_tableComboItems == null)
                {
                    // Uses its own short-lived context on the selected connection string rather
                    // than DbContext; the context is disposed as soon as the items are read, and
                    // the cached dictionary outlives it.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _tableComboItems = EntityHelpers.GetEntityTypesComboItems(dbContext);
                    }
                }

                return _tableComboItems;
            }
        }

        public AttachmentTypeEditViewModel(IEditableListViewModel<AttachmentTypeModel, AttachmentType> editableListViewModel, int attachmentTypeId) : base(editableListViewModel, attachmentTypeId)
        {
            _folderPicker = new Domain.Components.FolderPicker();
            // Model must be assigned before InitializeViewModel runs and before the inner rule
            // list is first read, because that list dereferences Model.Entity. The string list
            // names AttachmentTypeLinkingRules when the entity is loaded by id.
            Model = new AttachmentTypeModel(attachmentTypeId, DbContext, new List<string>
            {
                "AttachmentTypeLinkingRules"
            });

            InitializeViewModel();
        }

        private AttachmentTypeLinkingRulesInnerEditableListViewModel _AttachmentTypeLinkingRulesInnerEditableListViewModel;
        public AttachmentTypeLinkingRulesInnerEditableListViewModel AttachmentTypeLinkingRulesInnerEditableListViewModel
        {
            get
            {
                if (_AttachmentTypeLinkingRulesInnerEditableListViewModel == null)
                {
                    // Wraps the entity's own AttachmentTypeLinkingRules collection together with
                    // the same DbContext that SaveAsync later passes to Model.Save.
                    _AttachmentTypeLinkingRulesInnerEditableListViewModel = new AttachmentTypeLinkingRulesInnerEditableListViewModel(Model.Entity.AttachmentTypeLinkingRules, DbContext);
                }

                return _AttachmentTypeLinkingRulesInnerEditableListViewModel;
            }
        }

        public override async Task<bool> SaveAsync()
        {
            // Model.Save signals failure by returning null. The call runs synchronously, and only
            // the message is marshalled to the window's UI thread; Dispatcher.Invoke blocks until
            // it has been queued.
            var savedEntity = Model.Save(DbContext);

            if (savedEntity != null)
            {
                // Refresh the list that opened this dialog before reporting success, so it shows
                // the saved values.
                SourceEditableListViewModel.Filter();

                Window.Dispatcher.Invoke(delegate
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }

            Window.Dispatcher.Invoke(delegate
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });

            return false;
        }

        public override async Task CancelAsync()
        {
            // Entity Framework's Reload overwrites the entity's property values with the database
            // values, discarding edits made in the dialog.
            DbContext.Entry(Model.Entity).Reload();
        }

        public void ShowDialog(object param)
        {
            // The current path is passed in, and the value SetPath returns replaces Model.Path.
            Model.Path = _folderPicker.SetPath(Model.Path);
        }
    }
}
