/*
 * Lists and edits the notes attached to one entity model, grouped by note usage. The constructor
 * loads the entity's notes into the DbSet local cache, and the properties then filter that cache
 * by entity, usage and deletion flag. There are two selections: usages belonging to the model's
 * own entity name, wrapped with counts, and linked usages taken from inherited notes. Choosing one
 * clears the other, and both feed SelectedNoteUsage, which drives Notes, SelectedNote and whether
 * Add and Delete can run. Add and Delete adjust the cached counts by hand and report the new total
 * through an optional callback, while Clone copies a note into one of the entity's own usages
 * picked in a window.
 */
#region using directives

using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Note;
using ERP.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using ERP.Domain;
using ERP.Database;

#endregion using directives

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// EntityModel supplies the entity, its entity name, inherited and default notes, and the add
    /// and delete operations that this view model calls.
    /// </summary>
    public class NotesViewModel<EntityClass, EntityModel> : BaseViewModel where EntityClass : BaseEntity where EntityModel : BaseModel<EntityClass, IGenericTable<ITableField>>
    {
        #region Commands

        private DelegateCommand _deleteCommand;
        private DelegateCommand _addCommand;
        private DelegateCommand _cloneCommand;

        public DelegateCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    // Each command is created on first access and then reused. A parameter that is
                    // not a Note reaches the callback as null.
                    _deleteCommand = new DelegateCommand(
                        param => Delete(param as Note),
                        param => CanDelete(param as Note)
                        );
                }
                return _deleteCommand;
            }
        }

        public DelegateCommand AddCommand
        {
            get
            {
                if (_addCommand == null)
                {
                    _addCommand = new DelegateCommand(
                        param => Add(),
                        param => CanAdd()
                        );
                }
                return _addCommand;
            }
        }

        public DelegateCommand CloneCommand
        {
            get
            {
                if (_cloneCommand == null)
                {
                    _cloneCommand = new DelegateCommand(
                        param => Clone(param as Note),
                        param => CanClone(param as Note)
                        );
                }
                return _cloneCommand;
            }
        }

        #endregion Commands

        #region Properties
        private EntityModel Model { get; set; }
        private DbSet<Note> NotesSet { get; set; }
        private DbSet<NoteUsage> NoteUsagesSet { get; set; }

        private NoteUsageItem _selectedEntityNoteUsage;
        public NoteUsageItem SelectedEntityNoteUsage
        {
            get
            {
                // When neither selection is set, the first entity usage is picked automatically.
                // Its usage is pushed into SelectedNoteUsage during the get, so Notes is populated
                // without anyone selecting a usage.
                if (_selectedEntityNoteUsage == null && _selectedLinkedNoteUsage == null)
                {
                    _selectedEntityNoteUsage = NoteUsageItemList.FirstOrDefault();
                    if (_selectedEntityNoteUsage != null)
                    {
                        SelectedNoteUsage = _selectedEntityNoteUsage.NoteUsage;
                    }
                }
                return _selectedEntityNoteUsage;
            }
            set
            {
                // Null is ignored, so the previously chosen item stays in the field. This also
                // stops the two selection setters from calling each other forever: each one clears
                // the other by assigning null, which skips the clearing branch.
                if (value != null)
                {
                    _selectedEntityNoteUsage = value;
                    SelectedNoteUsage = _selectedEntityNoteUsage.NoteUsage;
                    SelectedLinkedNoteUsage = null;
                    NotifyPropertyChanged("SelectedEntityNoteUsage");
                }
            }
        }

        private NoteUsage _selectedLinkedNoteUsage;
        public NoteUsage SelectedLinkedNoteUsage
        {
            get { return _selectedLinkedNoteUsage; }
            set
            {
                _selectedLinkedNoteUsage = value;
                // Only a non-null linked usage takes over the selection. Assigning null just
                // clears this field.
                if (_selectedLinkedNoteUsage != null)
                {
                    SelectedNoteUsage = _selectedLinkedNoteUsage;
                    SelectedEntityNoteUsage = null;
                }
                NotifyPropertyChanged("SelectedLinkedNoteUsage");
            }
        }

        private NoteUsage _selectedNoteUsage;
        public NoteUsage SelectedNoteUsage
        {
            get
            {
                return _selectedNoteUsage;
            }
            set
            {
                // Clearing SelectedNote makes its getter pick the last note of the newly selected
                // usage on the next read.
                _selectedNoteUsage = value;
                AddCommand.RaiseCanExecuteChanged();
                DeleteCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged("SelectedNoteUsage");
                NotifyPropertyChanged("Notes");
                NotifyPropertyChanged("IsLinkedSelectedNoteUsage");
                SelectedNote = null;
            }
        }

        public Boolean IsLinkedSelectedNoteUsage
        {
            get
            {
                // A usage counts as linked when its entity name differs from the model's, meaning
                // it came from inherited notes. In that case notes can only be cloned, not added
                // or deleted.
                return SelectedNoteUsage != null && SelectedNoteUsage.EntityName != Model.EntityName;
            }
        }

        private Note _selectedNote;
        public Note SelectedNote
        {
            get
            {
                if (_selectedNote == null)
                {
                    // Falls back to the last element of Notes. It stays null when the selected
                    // usage has no notes.
                    _selectedNote = Notes.LastOrDefault();
                }
                return _selectedNote;
            }
            set
            {
                _selectedNote = value;
                NotifyPropertyChanged("SelectedNote");
            }
        }

        private List<Note> _inheritedNotes;
        private List<Note> inheritedNotes
        {
            get
            {
                if (_inheritedNotes == null)
                {
                    // Fetched once from the model and cached for the lifetime of this view model.
                    _inheritedNotes = Model.GetInheritedNotes();
                }
                return _inheritedNotes;
            }
        }


        public List<Note> Notes
        {
            get
            {
                if (SelectedNoteUsage != null)
                {
                    if (SelectedNoteUsage.EntityName == Model.EntityName)
                    {
                        // Matching by Id or by object reference lets a note tied to the entity
                        // through EntityObject count even when its TableRecordId does not equal
                        // the entity's Id.
                        return NotesSet.Local.ToList().Where(x => (x.TableRecordId == Model.Entity.Id || x.EntityObject == Model.Entity) 
                            && x.UsageId == SelectedNoteUsage.Id 
                            && !x.IsDeleted).ToList();
                    }
                    else
                    {
                        // For a linked usage, notes come from the inherited list rather than the
                        // local cache.
                        return _inheritedNotes.Where(x => x.UsageId == SelectedNoteUsage.Id && !x.IsDeleted).ToList();
                    }
                }
                return new List<Note>();
            }
        }

        public int NotesCount
        {
            get
            {
                // The total is the entity's own undeleted notes across its usages plus the number
                // of linked usages, not the number of linked notes. For example, 3 own notes and 2
                // linked usages give 5.
                int count = NotesSet.Local.ToList().Where(x => (x.TableRecordId == Model.Entity.Id || x.EntityObject == Model.Entity) 
                        && NoteUsages.Select(a => a.Id).Contains(x.UsageId) && !x.IsDeleted).Count();
                int linkedCount = LinkedNoteUsages.Count;
                return count + linkedCount;
            }
        }

        private List<NoteUsage> _noteUsages;
        public List<NoteUsage> NoteUsages
        {
            get
            {
                if (_noteUsages == null)
                {
                    // Queried once and cached, so usages added later are not picked up by this
                    // instance.
                    _noteUsages = NoteUsagesSet.Where(x => !x.IsDeleted && x.EntityName == Model.EntityName).ToList();
                }
                return _noteUsages;
            }
        }

        private List<NoteUsageItem> _noteUsageItemList;
        public List<NoteUsageItem> NoteUsageItemList
        {
            get
            {
                if (_noteUsageItemList == null)
                {
                    _noteUsageItemList = new List<NoteUsageItem>();
                    foreach (NoteUsage noteUsage in NoteUsages)
                    {
                        // Each usage's count is computed only when the list is first built. After
                        // that, Add and Delete keep it current by incrementing or decrementing
                        // NotesNumber.
                        int nb = NotesSet.Local.ToList().Where(x => (x.TableRecordId == Model.Entity.Id || x.EntityObject == Model.Entity) && x.UsageId == noteUsage.Id && !x.IsDeleted).Count();
                        _noteUsageItemList.Add(new NoteUsageItem(noteUsage, nb));
                    }
                }
                return _noteUsageItemList;
            }
        }

        private List<NoteUsage> _linkedNoteUsages;

        public List<NoteUsage> LinkedNoteUsages
        {
            get
            {
                if (_linkedNoteUsages == null)
                {
                    // Duplicate usage ids from several inherited notes are harmless, since they
                    // are only used in a Contains test.
                    List<int> usages = inheritedNotes.Select(y => y.UsageId).ToList();
                    _linkedNoteUsages = NoteUsagesSet.Where(x => !x.IsDeleted && usages.Contains(x.Id)).ToList();
                }
                return _linkedNoteUsages;
            }
        }

        public Boolean ViewMode { get; set; }
        #endregion

        /// <summary>
        /// Called with the recomputed NotesCount after each add or delete, so an outer view can
        /// update its total.
        /// </summary>
        private Action<int> _refreshNotesCount;

        public NotesViewModel(
            DbSet<NoteUsage> noteUsagesSet,
            DbSet<Note> notesSet,
            EntityModel model,
            Boolean viewMode = false,
            Action<int> refreshNotesCount = null) : base(true)
        {
            NoteUsagesSet = noteUsagesSet;
            NotesSet = notesSet;
            Model = model;
            ViewMode = viewMode;
            // Load fills NotesSet.Local with this entity's undeleted notes. Every count and filter
            // below reads from Local rather than querying the database again.
            NotesSet.Where(x => x.TableRecordId == Model.Entity.Id && !x.IsDeleted).Load();
            Model.PopulateDefaultNotes(notesSet);
            _refreshNotesCount = refreshNotesCount;
        }

        #region Commands CallBacks

        private void Delete(Note note)
        {
            Model.DeleteNote(NotesSet, note);
            NotifyPropertyChanged("Notes");
            // Decrements the cached count instead of rebuilding the list. The item is found by
            // reference equality with the selected usage.
            _noteUsageItemList.Find(x => x.NoteUsage == SelectedNoteUsage).NotesNumber -= 1;
            NotifyPropertyChanged("NoteUsageItemList");
            NotifyPropertyChanged("NotesCount");
            SelectedNote = null;
            if (_refreshNotesCount != null)
            {
                _refreshNotesCount(NotesCount);
            }
        }

        private Boolean CanDelete(Note note)
        {
            // The note argument is not consulted. Deletion is allowed whenever the selected usage
            // belongs to the entity itself.
            return !IsLinkedSelectedNoteUsage;
        }

        private void Add()
        {
            // New notes start with empty text under the selected usage. A null result from Build
            // means nothing is added and no counts change.
            Note note = NoteModel.Build(string.Empty, SelectedNoteUsage.Id);
            if (note != null)
            {
                Model.AddNote(NotesSet, note);
                NotifyPropertyChanged("Notes");
                // Mirrors Delete: the cached count for the selected usage goes up by one before
                // the totals are re-announced.
                _noteUsageItemList.Find(x => x.NoteUsage == SelectedNoteUsage).NotesNumber += 1;
                NotifyPropertyChanged("NoteUsageItemList");
                NotifyPropertyChanged("NotesCount");
                SelectedNote = null;
                if (_refreshNotesCount != null)
                {
                    _refreshNotesCount(NotesCount);
                }
            }
            return;
        }

        private Boolean CanAdd()
        {
            return SelectedNoteUsage != null && !IsLinkedSelectedNoteUsage;
        }

        private void Clone(Note note)
        {
            // The window offers only the entity's own usages as the target for the copy.
            NoteAddViewModel noteAddViewModel = new NoteAddViewModel(NoteUsages);
            WindowsManager.OpenWindow(new AddWindow(new NoteAdd() { DataContext = noteAddViewModel }), "NoteUsages.NoteUsageEdit.Title.Label", () =>
            {
                // Inside the callback, a note is created only if the dialog reports a save. The
                // copy keeps the source text and takes the chosen usage id.
                if (noteAddViewModel.HasSaved)
                {
                    Note noteCloned = NoteModel.Build(note.Text, noteAddViewModel.NoteUsageId);
                    if (noteCloned != null)
                    {
                        Model.AddNote(NotesSet, noteCloned);
                        NotifyPropertyChanged("Notes");
                        SelectedNote = null;
                    }
                }
                return;
            });
        }

        private Boolean CanClone(Note note)
        {
            // Cloning is enabled only while a linked usage is selected, which is exactly when Add
            // and Delete are disabled.
            return IsLinkedSelectedNoteUsage;
        }

        #endregion CommandsCallBacks

        #region Events CallBacks

        /// <summary>
        /// Overridden to do nothing, so a culture change triggers no refresh in this view model.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
            return;
        }

        #endregion Events CallBacks

    }
}
