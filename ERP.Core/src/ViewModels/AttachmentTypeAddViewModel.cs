/*
 * Backs the add screen for an attachment type. The table and JalvovikIOPdf combo sources are built
 * lazily on first read and then cached for the life of the view model. The linking-rules inner
 * list is created from the entity's AttachmentTypeLinkingRules collection and the base DbContext,
 * the same context SaveAsync passes to Model.Save. The constructor seeds Model.Path from the
 * entity's AbsoluteBasePath, and ShowDialog later overwrites Model.Path with whatever the folder
 * picker returns.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Threading;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels.AttachmentTypeLinkingRules;
using ERP.Database;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.Enums;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Add screen for an attachment type: table choice, a JalvovikIOPdf choice, a folder and its
    /// linking rules.
    /// </summary>
    public class AttachmentTypeAddViewModel : BaseAddViewModel<AttachmentTypeModel, AttachmentType>
    {
        #region Attributes

        /// <summary>
        /// Cached table combo entries; stays null until TableComboItems is first read.
        /// </summary>
        private Dictionary<string, string> _tableComboItems;

        private Dictionary<JalvovikIOPdf, string> _jalvovikIOPdfComboItems;

        private DelegateCommand _showDialogCommand;

        private AttachmentTypeLinkingRulesInnerEditableListViewModel _AttachmentTypeLinkingRulesInnerEditableListViewModel;

        FolderPicker folderPicker;

        #endregion

        #region Properties

        public Dictionary<string, string> TableComboItems
        {
            get
            {
                if (_tableComboItems == null)
                {
                    // Loaded once, through a short-lived context on the selected connection string
                    // that the using block disposes right after; later reads return the cached
                    // dictionary without touching the database.
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                        _tableComboItems = EntityHelpers.GetEntityTypesComboItems(dbContext);
                }

                return _tableComboItems;
            }
        }

        public Dictionary<JalvovikIOPdf, string> JalvovikIOPdfComboItems
        {
            get
            {
                // One entry per JalvovikIOPdf value, shown by its enum name.
                if (_jalvovikIOPdfComboItems == null)
                    _jalvovikIOPdfComboItems = EnumExtensions.GetAllItems<JalvovikIOPdf>()
                        .Select(x => new { Id = x, Value = Enum.GetName(typeof(JalvovikIOPdf), x) })
                        .ToDictionary(x => x.Id, x => x.Value);
                return _jalvovikIOPdfComboItems;
            }
        }

        public DelegateCommand ShowDialogCommand
        {
            get
            {
                // Created on first access and cached, so every binding after that gets the same
                // command instance.
                if (_showDialogCommand == null)
                    _showDialogCommand = new DelegateCommand(param => ShowDialog(param));
                return _showDialogCommand;
            }
        }

        public AttachmentTypeLinkingRulesInnerEditableListViewModel AttachmentTypeLinkingRulesInnerEditableListViewModel
        {
            get
            {
                // Built from Model.Entity on first access, so Model must already be set when
                // anything binds to this property.
                if (_AttachmentTypeLinkingRulesInnerEditableListViewModel == null)
                    _AttachmentTypeLinkingRulesInnerEditableListViewModel = new AttachmentTypeLinkingRulesInnerEditableListViewModel(Model.Entity.AttachmentTypeLinkingRules, DbContext);

                return _AttachmentTypeLinkingRulesInnerEditableListViewModel;
            }
        }

        #endregion

        #region Constructors

        public AttachmentTypeAddViewModel(
            IEditableListViewModel<AttachmentTypeModel, AttachmentType> editableListViewModel, AttachmentTypeModel model) :
            base(editableListViewModel, model)
        {
            // Starts the editable path from the entity's stored base path instead of leaving it
            // empty.
            model.Path = model.Entity.AbsoluteBasePath;

            folderPicker = new FolderPicker();
        }

        #endregion

        #region Override Methods

        public override async Task<bool> SaveAsync()
        {
            // A null result from Model.Save is treated as a failed save; any other result counts
            // as success.
            AttachmentType entity = Model.Save(DbContext);

            if (entity != null)
            {
                // Re-runs the source list's filter so it reflects the saved attachment type.
                SourceEditableListViewModel.Filter();

                // The snackbar message is enqueued through the window's dispatcher, so it runs on
                // the window's UI thread whichever thread calls SaveAsync.
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });
                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")); });
                return false;
            }
        }

        public override async Task CancelAsync()
        {
            // CloseDialog runs on the application's UI thread.
            Application.Current.Dispatcher.Invoke(() => { CloseDialog(); });
        }

        #endregion

        public void ShowDialog(object param)
        {
           // Opens the folder picker with the given starting directory and replaces Model.Path
           // with its return value.
           Model.Path = folderPicker.SetPath(@"C:\Users");
        }
    }
}
