/*
 * Base for selectable list entries: DisplayMemberPath supplies the text that subclasses display
 * and filter on, and IsSelected tracks the check state.
 */
using ERP.Database.Views;

namespace ERP.Core.ViewModels.ComboBoxItems
{
    public abstract class BaseSelectionItem: BaseViewItem
    {
        #region Variables

        bool _isSelected;

        #endregion

        #region Abstract Properties

        public abstract string DisplayMemberPath { get; }

        #endregion

        #region Properties

        /// <summary>
        /// Raises the notification on every set, even when the value is unchanged.
        /// </summary>
        public virtual bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }

        #endregion
    }
}
