/*
 * A text box that fills FilteredItemsSource from OriginalItemsSource. The filter reruns whenever
 * the text changes or a new source is assigned, and each run replaces FilteredItemsSource with a
 * new list.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Styles.Components
{
    /// <summary>
    /// A search box over a list: FilteredItemsSource holds the items of OriginalItemsSource that have
    /// a public property whose text contains what is typed (all of them when nothing is typed).
    /// </summary>
    public class FilterSearchBox : System.Windows.Controls.TextBox
    {
        public static readonly DependencyProperty OriginalItemsSourceProperty =
            DependencyProperty.Register(nameof(OriginalItemsSource), typeof(IEnumerable), typeof(FilterSearchBox), new PropertyMetadata((d, e) => ((FilterSearchBox)d)._filter()));

        public static readonly DependencyProperty FilteredItemsSourceProperty =
            DependencyProperty.Register(nameof(FilteredItemsSource), typeof(IEnumerable), typeof(FilterSearchBox));

        public IEnumerable OriginalItemsSource
        {
            get { return (IEnumerable)GetValue(OriginalItemsSourceProperty); }
            set { SetValue(OriginalItemsSourceProperty, value); }
        }

        public IEnumerable FilteredItemsSource
        {
            get { return (IEnumerable)GetValue(FilteredItemsSourceProperty); }
            set { SetValue(FilteredItemsSourceProperty, value); }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            _filter();
        }

        private void _filter()
        {
            var items = OriginalItemsSource?.Cast<object>() ?? Enumerable.Empty<object>();
            // Blank text copies every item. Otherwise an item stays when any public, non-indexed
            // property's ToString contains the trimmed text, ignoring case: typing " ab " keeps an
            // item whose Code is "XAB1". A null source gives an empty list. Properties are read by
            // reflection for each item on every run.
            FilteredItemsSource = string.IsNullOrWhiteSpace(Text)
                ? items.ToList()
                : items.Where(item => item.GetType().GetProperties()
                                          .Where(property => property.GetIndexParameters().Length == 0)
                                          .Select(property => property.GetValue(item)?.ToString())
                                          .Any(value => value != null && value.IndexOf(Text.Trim(), StringComparison.CurrentCultureIgnoreCase) >= 0))
                       .ToList();
        }
    }
}
