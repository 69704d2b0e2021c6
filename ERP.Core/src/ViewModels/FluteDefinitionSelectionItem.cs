/*
 * Selectable item for one flute definition. It carries a nullable count and a callback that runs
 * on every change of IsSelected.
 */
using ERP.Core.ViewModels.ComboBoxItems;
using ERP.Database;
using System;

namespace ERP.Core.ViewModels
{
    public class FluteDefinitionSelectionItem : BaseSelectionItem
    {
        private bool _isSelected;
        public FluteDefinition FluteDefinition { get; set; }
        
        /// <summary>
        /// Stays null when no group matches this item's Id in UpdateCount.
        /// </summary>
        int? _count;

        public override bool IsSelected
        {
            get => _isSelected;
            set
            {
                // The callback runs before IsSelected is announced. It is called every time, so
                // UpdateAction must be set.
                _isSelected = value;
                UpdateAction();
                NotifyPropertyChanged("IsSelected");
            }
        }
        
        public int? Count
        {
            get { return _count; }
            set
            {
                _count = value;
                NotifyPropertyChanged("Count");
            }
        }

        public Action UpdateAction { get; set; }

        /// <summary>
        /// Falls back to "" when the definition has no flute text.
        /// </summary>
        public override string DisplayMemberPath => FluteDefinition.Flute ?? "";

        public FluteDefinitionSelectionItem(FluteDefinition fluteDefinition, Action updateAction)
        {
            // Id is copied from the definition, so UpdateCount can match items to group keys.
            this.Id = fluteDefinition.Id;
            this.FluteDefinition = fluteDefinition;
            this.UpdateAction = updateAction;
        }

    }
}
