/*
 * Represents one plant as a selectable entry in a plant selection list. Changing the selection
 * invokes a callback supplied by the owning list before raising the change notification.
 */
namespace ERP.Core.ViewModels
{
    using ERP.Core.ViewModels.ComboBoxItems;
    using ERP.Database;
    using System;

    public class PlantSelectionItem : BaseSelectionItem
    {
        private bool _isSelected;
        public Plant Plant { get; set; }
        public override bool IsSelected
        {
            // The setter always runs UpdateAction, even when the value does not change, so
            // UpdateAction must be non-null before IsSelected is assigned.
            get { return this._isSelected; }
            set
            {
                this._isSelected = value;
                // The callback runs before NotifyPropertyChanged, so the owner reacts while
                // listeners still see the old notification state.
                this.UpdateAction.Invoke();
                this.NotifyPropertyChanged("IsSelected");
            }
        }

        public Action UpdateAction { get; set; }
        public override string DisplayMemberPath
        {
            get
            {
                // For example, Code "P01" and Name1 "North" display as "P01 - North"; Plant must
                // be set before this is read.
                return this.Plant.Code + " - " + this.Plant.Name1;
            }
        }

        public PlantSelectionItem(Plant plant, Action updateAction)
        {
            // The item's Id mirrors the plant's Id, so selections can be matched back to plants.
            this.Id = plant.Id;
            this.Plant = plant;
            this.UpdateAction = updateAction;
        }
    }
}
