/*
 * Fills a selection list with the non-deleted combo box items whose parent combo box has the given
 * description. Each row calls back into the owning view model when its selection changes. Each row
 * takes its display text from a resource lookup and falls back to the stored name.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ERP.Database;
using ERP.Core.ViewModels.ComboBoxItems;

namespace ERP.Core.ViewModels
{
    public class ComboBoxItemSelectionViewModel : ComboBoxItems.BaseSelectionViewModel<ComboBoxItemSelectionItem>
    {
        #region PRIVATE MEMBERS

        /// <summary>
        /// When true, rows show the resource lookup result even when that result is null or just
        /// repeats the key.
        /// </summary>
        private bool _forceResourceKey { get; set; }
        #endregion

        #region PUBLIC PROPERTIES
        public string ComboBoxDescription { get; set; }
        #endregion

        public ComboBoxItemSelectionViewModel(
            string title,
            string comboBoxDescription,
            bool forceResourceKey = false
        ) : base(title)
        {
            // Both values are stored before BuildItemsWrapper runs, because BuildItems reads the
            // description for its filter and passes the flag to every row it creates.
            this.ComboBoxDescription = comboBoxDescription;
            this._forceResourceKey = forceResourceKey;
            this.BuildItemsWrapper();
        }

        public override async Task BuildItems()
        {
            // Rows are matched by the parent combo box's description text, so combo boxes that
            // share a description have their items merged into one list.
            var comboboxItems = (from c in DbContext.ComboBoxItems
                                 where 
                                 !c.IsDeleted
                                 && c.ComboBox.Description == this.ComboBoxDescription
                                 select c).ToList();
            foreach (var cbx in comboboxItems)
            {
                Items.Add(new ComboBoxItemSelectionItem(cbx, this.UpdateAction, _forceResourceKey));
            }
        }
    }

    public class ComboBoxItemSelectionItem : ComboBoxItems.BaseSelectionItem
    {
        private bool _isSelected;

        #region PUBLIC PROPERTIES
        public Database.ComboBoxItem ComboBoxItem { get; set; }
        public override bool IsSelected 
        {
            get => _isSelected;
            set
            {
                // The field is set before UpdateAction runs, so the callback reads the new
                // selection state.
                this._isSelected = value;
                UpdateAction();
                NotifyPropertyChanged();
            }
        }
        private bool _forceResourceKey { get; set; } = false;
        public Action UpdateAction
        {
            get;
            set;
        }
        public override String DisplayMemberPath
        {
            get
            {
                var resValue = App.Resources.GetByKey(ComboBoxItem.NameResourceKey, null, null);
                // Example: if key "Lbl.Red" resolves to "Red", the row shows "Red". If the result
                // is null or "Lbl.Red" itself, the row shows ComboBoxItem.Name, unless the flag
                // forces the raw lookup result.
                if ((resValue != null && resValue != ComboBoxItem.NameResourceKey) || _forceResourceKey == true)
                {
                    return resValue;
                }
                else
                {
                    return ComboBoxItem.Name;
                }
            }
        }
        #endregion

        public ComboBoxItemSelectionItem(Database.ComboBoxItem comboBoxItem, Action updateAction, bool forceResourceKey = false)
        {
            ComboBoxItem = comboBoxItem;
            UpdateAction = updateAction;
            _forceResourceKey = forceResourceKey;
            Id = comboBoxItem.Id;
        }
    }
}
