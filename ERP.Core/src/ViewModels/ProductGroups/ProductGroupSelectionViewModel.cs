/*
 * Keeps a selectable list of product groups, each with a count, for filtering.
 * BuildProductGroupItems rebuilds the list from groupings keyed by group id and restores the
 * previous selection. Selecting an item through its IsSelected property calls the shared
 * FilterAction. Restored selections use SetIsSelected instead, so a rebuild does not re-run the
 * filter once per item. The selected ids and the joined codes are computed from the current items
 * on each read.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System;

namespace ERP.Core.ViewModels.ProductGroups
{
    public class ProductGroupSelectionViewModel : BaseViewModel
    {
        public ProductGroupSelectionViewModel(Func<Task> filter) : base(false)
        {
            FilterAction = filter;
        }
        private ObservableCollection<ProductGroupItem> _productGroupItems;
        public ObservableCollection<ProductGroupItem> ProductGroupItems
        {
            get
            {
                if (_productGroupItems == null)
                {
                    _productGroupItems = new ObservableCollection<ProductGroupItem>();
                }
                return _productGroupItems;
            }
            set
            {
                _productGroupItems = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Reads ProductGroup.Id, so a selected item whose group failed to load (null ProductGroup)
        /// throws here.
        /// </summary>
        public List<int> SelectedGroupItems => ProductGroupItems.Where(x => x.IsSelected).Select(x => x.ProductGroup.Id).ToList();
        /// <summary>
        /// Codes joined with " - ". For example, selected groups with codes "A" and "B" give "A -
        /// B", and no selection gives an empty string.
        /// </summary>
        public string SelectedProductGroupCodes => string.Join(" - ", ProductGroupItems.Where(x => x.IsSelected).Select(x => x.ProductGroup.Code));

        public Func<Task> FilterAction { get; set; }


        public void BuildProductGroupItems(IEnumerable<IGrouping<int, int>> productGroups)
        {
            // The current selection is captured before Clear, because clearing discards the items
            // that hold it.
            var selectedList = SelectedGroupItems;

            ProductGroupItems.Clear();
            foreach (var productGroup in productGroups)
            {
                // The group key is the product group id, and Count() is the number of elements in
                // that grouping. Each item loads its own group from the database.
                var productGroupItem = new ProductGroupItem(productGroup.Key, productGroup.Count(), FilterAction);
                // Restores the selection silently, so FilterAction is not called during the
                // rebuild.
                if (selectedList.Contains(productGroup.Key)) productGroupItem.SetIsSelected(true);
                ProductGroupItems.Add(productGroupItem);
            }
            // Only the codes text is notified here. The collection itself is refreshed through its
            // own Clear and Add events.
            NotifyPropertyChanged(nameof(SelectedProductGroupCodes));
        }
    }

    public class ProductGroupItem : BaseViewModel
    {
        private bool _isSelected;

        public ProductGroup ProductGroup { get; set; }
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                // FilterAction runs before the change notification. Its returned Task is not
                // awaited, so the setter returns while the filter may still be running. A null
                // FilterAction throws.
                FilterAction();
                NotifyPropertyChanged();
            }
        }

        public void SetIsSelected(bool value)
        {
            _isSelected = value;
        }

        public int Count { get; set; }
        public Func<Task> FilterAction { get; set; }

        public ProductGroupItem(int id, int count, Func<Task> filter) : base(false)
        {
            // Loads without tracking and ignores deleted groups. ProductGroup is null when none
            // matches.
            ProductGroup = DbContext.ProductGroups.Where(x => !x.IsDeleted && x.Id == id).AsNoTracking().FirstOrDefault();
            Count = count;
            FilterAction = filter;
        }
    }
}
