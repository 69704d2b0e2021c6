/*
 * Backs the dialog that edits an existing note usage. The constructor loads it by id with its
 * NoteUsageLinkingRules through the view model's DbContext. The bindings get table and
 * comment-type combo items, an inner rule list over the same entity, and a permission flag.
 * CanSave needs the note usage and every rule to validate. SaveAsync writes via Model.Save and
 * refreshes the source list, while CancelAsync re-reads the entity from the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.NoteUsageLinkingRules;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels
{
    public class NoteUsageEditViewModel : BaseEditViewModel<NoteUsageModel, NoteUsage>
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
                    _commentTypeComboItems = Models.NoteUsageModel.GetCommentTypeComboItems();
                }

                return _commentTypeComboItems;
            }
        }

        public NoteUsageEditViewModel(IEditableListViewModel<NoteUsageModel, NoteUsage> editableListViewModel,
                                            int noteUsageId) : base(editableListViewModel, noteUsageId)
        {
            // Model must be set before InitializeViewModel and before the inner rule list is first
            // read, because that list dereferences Model.Entity.
            Model = new NoteUsageModel(noteUsageId, DbContext, new List<string>
            {
                "NoteUsageLinkingRules"
            });

            InitializeViewModel();
        }
        
        private NoteUsageLinkingRulesInnerEditableListViewModel _noteUsageLinkingRulesInnerEditableListViewModel;
        public NoteUsageLinkingRulesInnerEditableListViewModel NoteUsageLinkingRulesInnerEditableListViewModel
        {
            get
            {
                if (_noteUsageLinkingRulesInnerEditableListViewModel == null)
                {
                    // Wraps the loaded entity's NoteUsageLinkingRules collection together with the
                    // same DbContext that Model.Save receives.
                    _noteUsageLinkingRulesInnerEditableListViewModel = new NoteUsageLinkingRulesInnerEditableListViewModel(Model.Entity.NoteUsageLinkingRules, DbContext);
                }

                return _noteUsageLinkingRulesInnerEditableListViewModel;
            }
        }

        public bool HasUserPermission
        {
            get
            {
                int userId = SessionHandler.CurrentSession?.UserId ?? 0;
                int roleId = SessionHandler.RoleId;

                // Read from the database on every access; the first non-deleted row granted to the
                // user or the role for CanSetLogNoteUsage decides, and no matching row gives
                // false.
                var userSecureField = DbContext.UserSecureFields.Where(x => !x.IsDeleted && (x.UserId == userId || x.RoleId == roleId) && x.SecureField.Name == "CanSetLogNoteUsage").FirstOrDefault();

                return userSecureField != null && userSecureField.IsVisible;
            }
        }

        public override bool CanSave()
        {
            bool validNoteUsage = Model.Validate();
            // Starts true, so an empty rule list leaves the outcome to the note usage alone.
            bool allValidNoteUsageLinkingRules = true;

            foreach (NoteUsageLinkingRuleModel noteUsageLinkingRuleModel in NoteUsageLinkingRulesInnerEditableListViewModel.ModelsList)
            {
                // The && short-circuits: once one rule fails, the later rules are not validated.
                allValidNoteUsageLinkingRules = allValidNoteUsageLinkingRules && noteUsageLinkingRuleModel.Validate();
            }

            return validNoteUsage && allValidNoteUsageLinkingRules;
        }

        public override async Task<bool> SaveAsync()
        {
            // A null return means the save failed; only then is the error message queued instead
            // of refreshing the list.
            var savedEntity = Model.Save(DbContext);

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
            // ReloadAsync overwrites the entity's property values from the database, discarding
            // unsaved edits.
            await DbContext.Entry(Model.Entity).ReloadAsync();
        }
    }
}
