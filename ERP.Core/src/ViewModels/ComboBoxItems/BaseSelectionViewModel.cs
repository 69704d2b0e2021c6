/*
 * Base for a filterable multi-select list: subclasses fill Items in BuildItems, the UI binds to
 * ItemsView, and the selection is read back as ids or as joined display text. The filter is
 * installed once on the default view of Items, and each MixedFilterString change refreshes it.
 * Items notify only their own IsSelected, so callers raise the selection summary through
 * UpdateAction after changing a selection.
 */
using ERP.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using TomsToolbox.Essentials;

namespace ERP.Core.ViewModels.ComboBoxItems
{
    public abstract class BaseSelectionViewModel<Item>: BaseViewModel where Item: BaseSelectionItem
    {
        #region Variables

        string _mixedFilterString;
        ObservableCollection<Item> _items;

        #endregion

        #region Properties

        public string MixedFilterString
        {
            get { return _mixedFilterString; }
            set
            {
                _mixedFilterString = value;
                NotifyPropertyChanged("MixedFilterString");
                ItemsView.Refresh();
            }
        }

        /// <summary>
        /// Created lazily and never replaced, so the view that the constructor sets up over it
        /// stays valid.
        /// </summary>
        public ObservableCollection<Item> Items
        {
            get
            {
                if (_items == null)
                {
                    _items = new ObservableCollection<Item>();
                }

                return _items;
            }
        }

        public ICollectionView ItemsView => CollectionViewSource.GetDefaultView(Items);

        public List<int> SelectedIds => Items.Where(x => x.IsSelected).Select(x => x.Id).ToList();

        /// <summary>
        /// Null when nothing is selected; otherwise the display texts are joined in Items order,
        /// e.g. "Red - Blue" for two selected items.
        /// </summary>
        public string SelectedDisplayMemberPaths => !Items.Where(x => x.IsSelected).Any() ? null : Items.Where(x => x.IsSelected).Select(x => x.DisplayMemberPath).JoinWith(" - ");

        public string Title { get; set; }

        #endregion

        #region Constructor

        public BaseSelectionViewModel(string title) : base(false)
        {
            Title = title;
            ItemsView.Filter = (o) => Filter(o as BaseSelectionItem);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Case-insensitive substring match. A null filter shows every item, and so does an empty
        /// string, because IndexOf of an empty string returns 0.
        /// </summary>
        bool Filter(BaseSelectionItem baseSelectionItem) => MixedFilterString == null || !(baseSelectionItem.DisplayMemberPath.IndexOf(MixedFilterString, StringComparison.OrdinalIgnoreCase) == -1);

        /// <summary>
        /// Clears before awaiting BuildItems so old entries don't remain, then refreshes the
        /// selection summary.
        /// </summary>
        public async Task BuildItemsWrapper()
        {
            Items.Clear();
            await BuildItems();
            NotifyPropertyChanged("SelectedDisplayMemberPaths");
        }

        public abstract Task BuildItems();

        public void UpdateAction()
        {
            NotifyPropertyChanged("SelectedDisplayMemberPaths");
        }

        public void ClearSelection()
        {
            Items.ForEach(x => x.IsSelected = false);
            UpdateAction();
        }

        #endregion
    }
}
