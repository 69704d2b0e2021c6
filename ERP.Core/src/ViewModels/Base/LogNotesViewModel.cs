using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The log note asked for after a record is saved, when its kind has note usages kept as a
    /// log: the text written is stored as a note of the record under the chosen log usage, and
    /// the caller is told how many notes the record now has.
    /// </summary>
    public class LogNotesViewModel<Entity, EntityModel> : BaseViewModel
        where Entity : BaseEntity
        where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
    {
        private readonly ErpDatabaseContainer _dbContext;
        private readonly Action<int> _onNoteLogged;
        private List<NoteUsage> _logNoteUsages;
        private NoteUsage _selectedNoteUsage;
        private string _text;
        private DelegateCommand _logNoteCommand;

        public EntityModel Model { get; }

        public LogNotesViewModel(ErpDatabaseContainer dbContext, EntityModel model, Action<int> onNoteLogged = null) : base(false)
        {
            _dbContext = dbContext;
            Model = model;
            _onNoteLogged = onNoteLogged;
        }

        /// <summary>
        /// The note usages of the record's kind kept as a log.
        /// </summary>
        public List<NoteUsage> LogNoteUsages
        {
            get
            {
                if (_logNoteUsages == null)
                {
                    string entityName = typeof(Entity).Name;
                    _logNoteUsages = _dbContext.NoteUsages
                        .Where(x => !x.IsDeleted && x.IsLog && x.EntityName == entityName)
                        .OrderBy(x => x.Name)
                        .ToList();
                }
                return _logNoteUsages;
            }
        }

        public NoteUsage SelectedNoteUsage
        {
            get { return _selectedNoteUsage ?? (_selectedNoteUsage = LogNoteUsages.FirstOrDefault()); }
            set
            {
                _selectedNoteUsage = value;
                NotifyPropertyChanged(nameof(SelectedNoteUsage));
            }
        }

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                NotifyPropertyChanged(nameof(Text));
            }
        }

        /// <summary>
        /// Stores the text written (nothing when none was) and closes the window.
        /// </summary>
        public DelegateCommand LogNoteCommand => _logNoteCommand ?? (_logNoteCommand = new DelegateCommand(param => LogNote()));

        public void LogNote()
        {
            if (!string.IsNullOrWhiteSpace(Text) && SelectedNoteUsage != null && Model?.Entity != null)
            {
                _dbContext.Notes.Add(new Note
                {
                    TableRecordId = Model.Entity.Id,
                    UsageId = SelectedNoteUsage.Id,
                    Text = Text,
                    UserId = SessionHandler.CurrentSession?.UserId
                });
                _dbContext.SaveChanges();

                string entityName = typeof(Entity).Name;
                int recordId = Model.Entity.Id;
                int count = _dbContext.Notes.Count(x => !x.IsDeleted && x.TableRecordId == recordId && x.NoteUsage.EntityName == entityName);
                _onNoteLogged?.Invoke(count);
            }
            Window?.Close();
        }
    }
}
