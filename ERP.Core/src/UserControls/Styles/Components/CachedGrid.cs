using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using ERP.Core.UserControls.ApplicationFunctionalities;

namespace ERP.Core.UserControls.Styles.Components
{
    /// <summary>
    /// Grid that shows an attached collection of cached sub-panels as its children and follows that
    /// collection's add, remove and reset changes.
    /// </summary>
    public class CachedGrid : Grid
    {
        /// <summary>
        /// Add the new sub grids to the root grid visual tree
        /// </summary>
        private void OnCachedCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (object item in e.NewItems)
                {
                    this._addChild(item);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (object item in e.OldItems)
                {
                    this._removeChild(item);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // Reset clears every child of the grid, including ones not taken from the
                // collection.
                this._clearChildren();
            }
        }

        /// <summary>
        /// Populate the root grid visual tree with the cached sub grids
        /// </summary>
        private void _setUpCollection()
        {
            // Items already present from an earlier call are not added again.
            var currentSubGrids = GetCachedCollection(this);
            if (currentSubGrids != null)
            {
                foreach (var item in currentSubGrids)
                {
                    if (!this.Children.Contains(item as ContentPresenterTemplate))
                    {
                        this._addChild(item);
                    }
                }

                // The handler is detached first so repeated setups keep a single subscription.
                currentSubGrids.CollectionChanged -= this.OnCachedCollectionChanged;
                currentSubGrids.CollectionChanged += this.OnCachedCollectionChanged;
            }
        }

        // Attached Dependency Property Attach Method
        [AttachedPropertyBrowsableForChildren(IncludeDescendants = false)]
        [AttachedPropertyBrowsableForType(typeof(CachedGrid))]
        public static ObservableCollection<ContentPresenterTemplate> GetCachedCollection(CachedGrid grid)
        {
            return (ObservableCollection<ContentPresenterTemplate>)grid.GetValue(CachedCollection);
        }
        public static void SetCachedCollection(CachedGrid grid, ObservableCollection<ContentPresenterTemplate> value)
        {
            grid.SetValue(CachedCollection, value);
        }
        /// <summary>
        /// The change callback does nothing; setup is driven from OnPropertyChanged so that it
        /// waits until the grid is visible.
        /// </summary>
        public static readonly DependencyProperty CachedCollection = DependencyProperty.RegisterAttached("CachedCollection",
                                                                                                          typeof(ObservableCollection<ContentPresenterTemplate>),
                                                                                                          typeof(CachedGrid),
                                                                                                          new PropertyMetadata(CachedCollectionPropertyChanged));
        private static void CachedCollectionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        public CachedGrid() : base()
        {
            this.Unloaded += this.CachedGrid_Unloaded;
        }

        /// <summary>
        /// The base implementation runs first, then the cached collection is kept in step.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property.Name == "CachedCollection")
            {
                var oldSubGrids = e.OldValue as ObservableCollection<ContentPresenterTemplate>;
                if (oldSubGrids != null)
                {
                    oldSubGrids.CollectionChanged -= this.OnCachedCollectionChanged;
                    foreach (var item in oldSubGrids)
                    {
                        this._removeChild(item);
                    }
                }

                if (this.IsVisible)
                {
                    this._setUpCollection();
                }
            }

            // A collection assigned while hidden gets attached when the grid first turns visible.
            if (e.Property.Name == "IsVisible" && this.IsVisible
                && GetCachedCollection(this) != null)
            {
                this._setUpCollection();
            }
        }

        /// <summary>
        /// Add an item to the underlying collection
        /// </summary>
        /// <param name="item">the chached sub grid</param>
        private void _addChild(object item)
        {
            // An item that is not a ContentPresenterTemplate becomes null here.
            this.Children.Add(item as ContentPresenterTemplate);
        }

        /// <summary>
        /// Remove an item from the underlying collection
        /// </summary>
        /// <param name="item">the chached sub grid</param>
        private void _removeChild(object item)
        {
            this.Children.Remove(item as ContentPresenterTemplate);
        }

        /// <summary>
        /// Clear all the underlying children collection
        /// </summary>
        private void _clearChildren()
        {
            this.Children.Clear();
        }

        /// <summary>
        /// This event handler is some how artificial and absolutey not mandatory, but cleans event handlers subscription
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CachedGrid_Unloaded(object sender, RoutedEventArgs e)
        {
            var cachedCollection = GetCachedCollection(this);
            if (cachedCollection != null)
            {
                // Stops the long-lived collection from holding this grid alive through its event
                // handler.
                cachedCollection.CollectionChanged -= this.OnCachedCollectionChanged;
            }
            // The handler removes itself, so a grid loaded again after unloading gets no second
            // cleanup.
            this.Unloaded -= this.CachedGrid_Unloaded;
        }
    }
}
