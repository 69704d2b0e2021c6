using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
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

        public NoteUsage()
        {
            NoteUsageLinkingRules = new ObservableCollection<NoteUsageLinkingRule>();
        }

        public string EntityName
        {
            get { return _entityName; }
            set { SetProperty(ref _entityName, value, nameof(EntityName)); }
        }

        public bool IsPrintable
        {
            get { return _isPrintable; }
            set { SetProperty(ref _isPrintable, value, nameof(IsPrintable)); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, nameof(Name)); }
        }

        public bool ShowInConversionScheduling
        {
            get { return _showInConversionScheduling; }
            set { SetProperty(ref _showInConversionScheduling, value, nameof(ShowInConversionScheduling)); }
        }

        public bool ShowInConversionTerminal
        {
            get { return _showInConversionTerminal; }
            set { SetProperty(ref _showInConversionTerminal, value, nameof(ShowInConversionTerminal)); }
        }

        public bool ShowInCorrugatorScheduling
        {
            get { return _showInCorrugatorScheduling; }
            set { SetProperty(ref _showInCorrugatorScheduling, value, nameof(ShowInCorrugatorScheduling)); }
        }

        public bool ShowInCorrugatorTerminal
        {
            get { return _showInCorrugatorTerminal; }
            set { SetProperty(ref _showInCorrugatorTerminal, value, nameof(ShowInCorrugatorTerminal)); }
        }

        public bool ShowInMaterialPreparation
        {
            get { return _showInMaterialPreparation; }
            set { SetProperty(ref _showInMaterialPreparation, value, nameof(ShowInMaterialPreparation)); }
        }

        public bool ShowInShippingScheduling
        {
            get { return _showInShippingScheduling; }
            set { SetProperty(ref _showInShippingScheduling, value, nameof(ShowInShippingScheduling)); }
        }

        public bool ShowOnPalletLabel
        {
            get { return _showOnPalletLabel; }
            set { SetProperty(ref _showOnPalletLabel, value, nameof(ShowOnPalletLabel)); }
        }

        public bool IsLog
        {
            get { return _isLog; }
            set { SetProperty(ref _isLog, value, nameof(IsLog)); }
        }

        public bool ShouldShowPopup
        {
            get { return _shouldShowPopup; }
            set { SetProperty(ref _shouldShowPopup, value, nameof(ShouldShowPopup)); }
        }

        public virtual ObservableCollection<NoteUsageLinkingRule> NoteUsageLinkingRules { get; set; }
    }
}
