/*
 * Describes one kind of note use tied to an entity name, with a set of independent flags that say
 * where notes of this use appear, and a collection of linking rules. Each property is backed by a
 * private field, and every setter goes through SetProperty inherited from BaseEntity, so whatever
 * BaseEntity does on an assignment applies to each one alike. The flags are plain bools with no
 * rule tying them together, and all start false. A new instance is therefore shown nowhere, is not
 * printable, is not a log and shows no popup until callers set them.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A use of notes on an entity, and where notes of that use are shown.
    /// </summary>
    public class NoteUsage : BaseEntity
    {
        private string _entityName;
        private bool _isPrintable;
        private string _name;
        private bool _showInConversionScheduling;
        private bool _showInConversionTerminal;
        private bool _showInCorrugatorScheduling;
        private bool _showInCorrugatorTerminal;
        private bool _showInMaterialPreparation;
        private bool _showInShippingScheduling;
        private bool _showOnPalletLabel;
        private bool _isLog;
        private bool _shouldShowPopup;

        /// <summary>
        /// Starts the linking rules as an empty collection so rules can be added to a new instance
        /// without a null check; the public setter can still replace the collection or set it to
        /// null.
        /// </summary>
        public NoteUsage()
        {
            NoteUsageLinkingRules = new ObservableCollection<NoteUsageLinkingRule>();
        }

        /// <summary>
        /// Held as a free string rather than a typed reference; nothing in this class checks it
        /// against an actual entity.
        /// </summary>
        public string EntityName
        {
            get { return _entityName; }
            set { SetProperty(ref _entityName, value); }
        }

        public bool IsPrintable
        {
            get { return _isPrintable; }
            set { SetProperty(ref _isPrintable, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public bool ShowInConversionScheduling
        {
            get { return _showInConversionScheduling; }
            set { SetProperty(ref _showInConversionScheduling, value); }
        }

        public bool ShowInConversionTerminal
        {
            get { return _showInConversionTerminal; }
            set { SetProperty(ref _showInConversionTerminal, value); }
        }

        public bool ShowInCorrugatorScheduling
        {
            get { return _showInCorrugatorScheduling; }
            set { SetProperty(ref _showInCorrugatorScheduling, value); }
        }

        public bool ShowInCorrugatorTerminal
        {
            get { return _showInCorrugatorTerminal; }
            set { SetProperty(ref _showInCorrugatorTerminal, value); }
        }

        public bool ShowInMaterialPreparation
        {
            get { return _showInMaterialPreparation; }
            set { SetProperty(ref _showInMaterialPreparation, value); }
        }

        public bool ShowInShippingScheduling
        {
            get { return _showInShippingScheduling; }
            set { SetProperty(ref _showInShippingScheduling, value); }
        }

        public bool ShowOnPalletLabel
        {
            get { return _showOnPalletLabel; }
            set { SetProperty(ref _showOnPalletLabel, value); }
        }

        public bool IsLog
        {
            get { return _isLog; }
            set { SetProperty(ref _isLog, value); }
        }

        public bool ShouldShowPopup
        {
            get { return _shouldShowPopup; }
            set { SetProperty(ref _shouldShowPopup, value); }
        }

        /// <summary>
        /// Virtual so a derived type can override it, like the other navigation properties of these
        /// entities.
        /// </summary>
        public virtual ObservableCollection<NoteUsageLinkingRule> NoteUsageLinkingRules { get; set; }
    }
}
