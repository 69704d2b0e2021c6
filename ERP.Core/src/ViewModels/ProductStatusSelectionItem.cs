/*
 * Represents one product status as a selectable entry. The display text is fixed at construction,
 * and selection changes call back into the owning list.
 */
namespace ERP.Core.ViewModels
{
    using ERP.Core.ViewModels.ComboBoxItems;
    using ERP.Database;
    using System;

    public class ProductStatusSelectionItem : BaseSelectionItem
    {
        private bool _isSelected;
        private string _fullName;
        public override bool IsSelected
        {
            get { return this._isSelected; }
            set
            {
                // Every assignment invokes UpdateAction, including the first one made by an object
                // initializer, so the action must already be set.
                this._isSelected = value;
                this.UpdateAction.Invoke();
                this.NotifyPropertyChanged("IsSelected");
            }
        }

        public Action UpdateAction { get; set; }
        public override string DisplayMemberPath
        {
            // Built once in the constructor, so later changes to code or description are not
            // reflected.
            get { return this._fullName; }
        }

        public ProductStatusSelectionItem(int productStatusId, string code, string description, Action updateAction)
        {
            this.Id = productStatusId;
            // For example, code "OK" and description "Released" produce "OK - Released".
            this._fullName = code + " - " + description;
            this.UpdateAction = updateAction;
        }
    }
}
