/*
 * Manages the notes attached to an incident, grouped by note usage. The constructor loads the
 * incident's non-deleted notes into NotesSet.Local, selects the first usage, and then lets the
 * model add its default notes. Notes, NoteUsages and NoteUsageItemList are lazily built caches.
 * Setting Notes to null, which happens on a usage change, an add and a delete, makes the next read
 * rebuild it from the local cache. Add and Delete go through IncidentModel and then adjust the
 * per-usage counters by hand instead of rebuilding the list. NoteschatUserImages is re-announced
 * as each NoteItem finishes loading its author.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Core.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class IncidentNotesViewModel : BaseViewModel
    {
        #region Parameters

        private DelegateCommand _deleteCommand;
        private DelegateCommand _addCommand;
        private string _noteText;
        private List<NoteItem> _notes;
        private List<NoteUsage> _noteUsages;
        private List<NoteUsageItem> _noteUsageItemList;
        private NoteUsage _selectedNoteUsage;
        public Action<int> _refreshNotesCount;

        #endregion
        #region Command
        /// <summary>
        /// Created on first access; CanDelete returns true, so deleting is enabled for any note.
        /// </summary>
        public DelegateCommand DeleteCommand { get { if (_deleteCommand == null) _deleteCommand = new DelegateCommand((param) => Delete(param as Note), (param) => CanDelete(param as Note)); return _deleteCommand; } }
        public DelegateCommand AddCommand { get { if (_addCommand == null) _addCommand = new DelegateCommand((param) => Add(), (param) => CanAdd()); return _addCommand; } }
        #endregion
        #region Properties
        private IncidentModel Model { get; set; }
        private DbSet<Note> NotesSet { get; set; }
        private DbSet<NoteUsage> NoteUsagesSet { get; set; }

        /// <summary>
        /// Re-evaluates CanAdd, which needs non-empty text, so the add button follows typing.
        /// </summary>
        public string NoteText { get => _noteText; set { _noteText = value; AddCommand.RaiseCanExecuteChanged(); NotifyPropertyChanged("NoteText"); } }

        public bool ViewMode { get; set; }

        public NoteUsage SelectedNoteUsage
        {
            get => _selectedNoteUsage;
            set
            {
                _selectedNoteUsage = value;
                AddCommand.RaiseCanExecuteChanged();

                NotifyPropertyChanged("SelectedNoteUsage");

                // Clears the cached notes; the Notes setter raises a change, so the view re-reads
                // and gets the list for the new usage.
                Notes = null;
            }
        }

        public List<NoteItem> Notes
        {
            get
            {
                // Rebuilds only when a usage is selected and the cache is empty; with no usage
                // selected this returns null.
                if (SelectedNoteUsage != null && _notes == null)
                {
                    // Filters the local cache rather than the database, so notes added but not yet
                    // saved still appear. A note matches by record id or by its EntityObject
                    // reference. Notes without a UserId are left out. Each NoteItem re-announces
                    // NoteschatUserImages once its author is loaded.
                    _notes = NotesSet.Local.ToList().Where(x => x.UserId != null && (x.TableRecordId == Model.Entity.Id || x.EntityObject == Model.Entity) && x.UsageId == SelectedNoteUsage.Id && !x.IsDeleted).ToList()
                   .Select(x => new NoteItem(x, () => { NotifyPropertyChanged("NoteschatUserImages"); })).ToList();

                    // With no notes no item will ever call back, so the change is raised here once
                    // instead.
                    if (!_notes.Any())
                        NotifyPropertyChanged("NoteschatUserImages");
                }

                return _notes;
            }
            set
            {
                _notes = value;
                NotifyPropertyChanged("Notes");
            }
        }

        public Dictionary<string, string> NoteschatUserImages
        {
            // Groups by picture and keeps the first author name for each, e.g. three notes by one
            // user give a single entry.
            get =>
                Notes.Where(x => x.EmployeeProfilePic != null)
                     .GroupBy(x => x.EmployeeProfilePic)
                     .ToDictionary(x => x.Key, z => z.First().EmployeeName);
        }

        public List<NoteUsage> NoteUsages
        {
            get
            {
                if (_noteUsages == null)
                    _noteUsages = NoteUsagesSet.Where(x => !x.IsDeleted && x.EntityName == Model.EntityName).ToList();
                return _noteUsages;
            }
        }

        public List<NoteUsageItem> NoteUsageItemList
        {
            get
            {
                if (_noteUsageItemList == null)
                {
                    _noteUsageItemList = new List<NoteUsageItem>();

                    foreach (var noteUsage in NoteUsages)
                    {
                        // Counted once from the local cache, including notes without a UserId; Add
                        // and Delete later adjust these counters rather than recounting.
                        var notesCount = NotesSet.Local.ToList().Where(x => (x.TableRecordId == Model.Entity.Id || x.EntityObject == Model.Entity) && x.UsageId == noteUsage.Id && !x.IsDeleted).Count();

                        _noteUsageItemList.Add(new NoteUsageItem(noteUsage, notesCount));
                    }
                }
                return _noteUsageItemList;
            }
        }

        #endregion

        #region Constructor(s)

        public IncidentNotesViewModel(ErpDatabaseContainer dbContext, DbSet<NoteUsage> noteUsagesSet, DbSet<Note> notesSet, IncidentModel model)
            : base(true)
        {
            NoteUsagesSet = noteUsagesSet;
            NotesSet = notesSet;
            Model = model;
            DbContext = dbContext;
         
            // Load fills NotesSet.Local, which every getter reads, so it must run before
            // NoteUsageItemList is built on the next line.
            NotesSet.Where(x => x.TableRecordId == Model.Entity.Id && !x.IsDeleted).Load();
            // Reading NoteUsageItemList builds the counters here; with no usages the selection
            // stays null and Add stays disabled.
            SelectedNoteUsage = NoteUsageItemList.FirstOrDefault()?.NoteUsage;

            // Runs after the usage list and counters have been built.
            Model.PopulateDefaultNotes(notesSet, true);
        }

        #endregion
        #region Methods


        private void Delete(Note note)
        {
            Model.DeleteNote(NotesSet, note);
            Notes = null;

            // Decrements the selected usage's counter instead of recounting; this relies on
            // _noteUsageItemList having been built in the constructor.
            _noteUsageItemList.Find(x => x.NoteUsage == SelectedNoteUsage).NotesNumber--;
            NotifyPropertyChanged("NoteUsageItemList");
        }

        private bool CanDelete(Note note)
        {
            return true;
        }

        public void Add()
        {
            // When Build returns null nothing happens, and the typed text is kept.
            var note = NoteModel.Build(NoteText, SelectedNoteUsage.Id);

            if (note != null)
            {
                // Notes without a UserId are hidden by the Notes getter, so the author must be set
                // for the new note to show up.
                note.UserId = SessionHandler.CurrentSession.UserId;

                Model.AddNote(NotesSet, note);
                note.CreatedAt = DateTime.UtcNow;

                // For a new incident the note only stays in the context and is saved together with
                // the entity later.
                if (!Model.Entity.IsNew)
                    DbContext.SaveChanges();

                _noteUsageItemList.Find(x => x.NoteUsage == SelectedNoteUsage).NotesNumber++;
                NotifyPropertyChanged("NoteUsageItemList");

                NotifyPropertyChanged("Model");
                NotifyPropertyChanged("NotesSet");

                // Forces the list to rebuild; clearing NoteText disables AddCommand through
                // CanAdd.
                Notes = null;
                NoteText = string.Empty;
            }
        }

        public bool CanAdd()
        {
            return SelectedNoteUsage != null && !string.IsNullOrEmpty(NoteText);
        }



        #endregion
    }
}
