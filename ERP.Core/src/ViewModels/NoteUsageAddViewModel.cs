/*
 * Backs the dialog that creates a note usage from a model handed in by the caller. It exposes
 * combo items for tables and comment types, an inner editable list of linking rules over the new
 * entity, and a permission flag read from the database. CanSave requires the note usage and every
 * linking rule to validate. SaveAsync stores the entity through Model.Save and refreshes the
 * source list. CancelAsync only closes the dialog.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.NoteUsages;
using ERP.Core.ViewModels.NoteUsageLinkingRules;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels
{
    public class NoteUsageAddViewModel : BaseAddViewModel<NoteUsageModel, NoteUsage>
    {
        private Dictionary<string, string> _tableComboItems;
        public Dictionary<string, string> TableComboItems
        {
            get
            {
                if (_tableComboItems == null)
                {
                    // Opened only on first access; this disposable context is separate from
                    // DbContext, and the cached dictionary outlives it.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _tableComboItems = EntityHelpers.GetEntityTypesComboItems(dbContext);
                    }
                }

                return _tableComboItems;
            }
        }

        private Dictionary<int, string> _commentTypeComboItems;
        public Dictionary<int, string> CommentTypeComboItems
        {
            get
            {
                if (_commentTypeComboItems == null)
                {
                    // Comes from a static helper on NoteUsageModel, so it does not depend on the
                    // current model and is fetched once.
                    _commentTypeComboItems = Models.NoteUsageModel.GetCommentTypeComboItems();
                }

                return _commentTypeComboItems;
            }
        }

        /// <summary>
        /// The base receives the caller's model as is; there is no load by id and no
        /// InitializeViewModel call here.
        /// </summary>
        public NoteUsageAddViewModel(IEditableListViewModel<NoteUsageModel, NoteUsage> editableListViewModel, NoteUsageModel entityModel) : base(editableListViewModel, entityModel)
        {

        }
        
        private NoteUsageLinkingRulesInnerEditableListViewModel _noteUsageLinkingRulesInnerEditableListViewModel;
        public NoteUsageLinkingRulesInnerEditableListViewModel NoteUsageLinkingRulesInnerEditableListViewModel
        {
            get
            {
                if (_noteUsageLinkingRulesInnerEditableListViewModel == null)
                {
                    // Wraps the new entity's NoteUsageLinkingRules collection together with the
                    // same DbContext that SaveAsync passes to Model.Save.
                    _noteUsageLinkingRulesInnerEditableListViewModel = new NoteUsageLinkingRulesInnerEditableListViewModel(Model.Entity.NoteUsageLinkingRules, DbContext);
                }

                return _noteUsageLinkingRulesInnerEditableListViewModel;
            }
        }

        public bool HasUserPermission
        {
            get
            {
                // Without a session, userId falls back to 0. A row granted by either user or role
                // passes; when both match, the user row takes precedence over the role row.
                int userId = SessionHandler.CurrentSession?.UserId ?? 0;
                int roleId = SessionHandler.RoleId;

                // Queried on every read, not cached. Worked case: a user row with IsVisible false
                // and a role row with IsVisible true both match; the user row sorts first, so the
                // result is false. No matching row also gives false.
                var userSecureField = DbContext.UserSecureFields.Where(x => !x.IsDeleted && (x.UserId == userId || x.RoleId == roleId) && x.SecureField.Name == "CanSetLogNoteUsage").OrderByDescending(x => x.UserId == userId).FirstOrDefault();
                
                return userSecureField != null && userSecureField.IsVisible;
            }
        }

        public override bool CanSave()
        {
            bool validNoteUsage = Model.Validate();
            // Starts true, so an empty rule list leaves the outcome to the note usage alone.
            bool allValidNoteUsageLinkingRules = true;

            foreach(NoteUsageLinkingRuleModel noteUsageLinkingRuleModel in NoteUsageLinkingRulesInnerEditableListViewModel.ModelsList)
            {
                // The && short-circuits: once one rule fails, the Validate methods of the later
                // rules are not called.
                allValidNoteUsageLinkingRules = allValidNoteUsageLinkingRules && noteUsageLinkingRuleModel.Validate();
            }

            return validNoteUsage && allValidNoteUsageLinkingRules;
        }

        public override async Task<bool> SaveAsync()
        {
            // A null return from Model.Save means failure. On success the source list is refreshed
            // before the message is queued on the window's dispatcher.
            NoteUsage savedEntity = Model.Save(DbContext);

            if (savedEntity != null)
            {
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
            // Closing goes through the application dispatcher so it runs on the UI thread; unlike
            // the edit dialog, no reload happens.
            Application.Current.Dispatcher.Invoke(delegate
            {
                CloseDialog();
            });
        }
    }
}
