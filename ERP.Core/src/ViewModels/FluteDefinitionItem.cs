/*
 * Wraps one flute definition, loaded by id, with a selection flag. Changing the selection through
 * the IsSelected property calls the supplied update callback and raises change notification.
 * SetIsSelected changes the flag silently, with neither step.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class FluteDefinitionItem : BaseViewModel
    {
        private bool _isSelected;

        public FluteDefinition FluteDefinition { get; set; }
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                // The callback runs before the change notification. A null UpdateAction throws
                // here, and the notification is never raised.
                UpdateAction();
                NotifyPropertyChanged();
            }
        }

        public void SetIsSelected(bool value)
        {
            // Sets the flag without calling UpdateAction or notifying, which suits initial state
            // where a callback would trigger work too early.
            _isSelected = value;
        }

        public Action UpdateAction { get; set; }

        public FluteDefinitionItem(int id, Action updateAction) : base(false)
        {
            // Loads without change tracking and skips deleted rows. FluteDefinition is null when
            // the id is missing or the row is deleted.
            FluteDefinition = DbContext.FluteDefinitions.Where(x => !x.IsDeleted && x.Id == id).AsNoTracking().FirstOrDefault();
            UpdateAction = updateAction;
        }
    }
}
