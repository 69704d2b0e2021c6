/*
 * Pairs a note usage with a count of its notes, so a bound list can show each usage beside its
 * number of notes. Replacing either value raises a property-change notification.
 */
#region using directives

using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;

#endregion using directives

namespace ERP.Core.ViewModels
{
    public class NoteUsageItem : BaseViewModel
    {
        private NoteUsage _noteUsage;
        public NoteUsage NoteUsage
        {
            get { return _noteUsage; }
            set
            {
                _noteUsage = value;
                NotifyPropertyChanged("NoteUsage");
            }
        }

        private int _notesNumber;
        public int NotesNumber
        {
            get { return _notesNumber; }
            set
            {
                _notesNumber = value;
                NotifyPropertyChanged("NotesNumber");
            }
        }

        /// <summary>
        /// The count comes from the caller, and this class never recounts it. Whoever adds or
        /// removes notes must adjust NotesNumber to keep it accurate.
        /// </summary>
        public NoteUsageItem(NoteUsage noteUsage, int notesNumber) : base(true)
        {
            NotesNumber = notesNumber;
            NoteUsage = noteUsage;
        }
    }
}
