/*
 * Shows a titled box with two stacked presenters: the upper one holds the search list's view model
 * and the lower one the creation form's, each drawn by whatever data templates are in scope. Each
 * dependency property's change callback writes its new value straight into its target: the title
 * into Header, and each view model into its presenter's Content. The display path goes to the
 * first DynaSearch in the search presenter's visual tree, both when the path changes and when that
 * presenter loads.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ERP.Core.UserControls.Styles.Components
{
    /// <summary>
    /// A titled box that picks a record through a search list (<see cref="ViewModel"/>, shown by the
    /// templates of its resources, a <see cref="DynaSearch"/> for a search list) and shows the form
    /// that creates a new one (<see cref="CreateViewModel"/>) beneath it. The search box shows the
    /// records by <see cref="SearchDisplayMemberPath"/>.
    /// </summary>
    public class DynaSearchDataMapper : HeaderedContentControl
    {
        /// <summary>
        /// Each title change overwrites Header, so a Header set directly is replaced the next time
        /// the title changes.
        /// </summary>
        public static readonly DependencyProperty UserControlTitleProperty =
            DependencyProperty.Register(nameof(UserControlTitle), typeof(string), typeof(DynaSearchDataMapper), new PropertyMetadata((d, e) => ((DynaSearchDataMapper)d).Header = e.NewValue));

        /// <summary>
        /// The callback runs only on change, so the presenter stays empty until ViewModel first
        /// gets a non-null value; setting null empties it again.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(object), typeof(DynaSearchDataMapper), new PropertyMetadata((d, e) => ((DynaSearchDataMapper)d)._searchPresenter.Content = e.NewValue));

        public static readonly DependencyProperty CreateViewModelProperty =
            DependencyProperty.Register(nameof(CreateViewModel), typeof(object), typeof(DynaSearchDataMapper), new PropertyMetadata((d, e) => ((DynaSearchDataMapper)d)._createPresenter.Content = e.NewValue));

        public static readonly DependencyProperty SearchDisplayMemberPathProperty =
            DependencyProperty.Register(nameof(SearchDisplayMemberPath), typeof(string), typeof(DynaSearchDataMapper), new PropertyMetadata((d, e) => ((DynaSearchDataMapper)d)._setSearchDisplayMemberPath()));

        /// <summary>
        /// Field initializers create both presenters before any callback can run, so the callbacks
        /// above never meet a null presenter.
        /// </summary>
        private readonly ContentPresenter _searchPresenter = new ContentPresenter();
        private readonly ContentPresenter _createPresenter = new ContentPresenter();

        public DynaSearchDataMapper()
        {
            var panel = new StackPanel();
            panel.Children.Add(_searchPresenter);
            panel.Children.Add(_createPresenter);
            Content = panel;
            // The path may be set before the template has built the search box, when the lookup
            // finds nothing; this second attempt on load hands it over then.
            _searchPresenter.Loaded += (sender, e) => _setSearchDisplayMemberPath();
        }

        public string UserControlTitle
        {
            get { return (string)GetValue(UserControlTitleProperty); }
            set { SetValue(UserControlTitleProperty, value); }
        }

        public object ViewModel
        {
            get { return GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        public object CreateViewModel
        {
            get { return GetValue(CreateViewModelProperty); }
            set { SetValue(CreateViewModelProperty, value); }
        }

        public string SearchDisplayMemberPath
        {
            get { return (string)GetValue(SearchDisplayMemberPathProperty); }
            set { SetValue(SearchDisplayMemberPathProperty, value); }
        }

        /// <summary>
        /// Hands the display path to the search box that the search list's template made.
        /// </summary>
        private void _setSearchDisplayMemberPath()
        {
            // A null path sets nothing, so clearing SearchDisplayMemberPath leaves the earlier
            // path on the box.
            if (SearchDisplayMemberPath != null && _findDynaSearch(_searchPresenter) is DynaSearch dynaSearch)
                dynaSearch.SetValue(DynaSearch.DisplayMemberPathProperty, SearchDisplayMemberPath);
        }

        private static DynaSearch _findDynaSearch(DependencyObject parent)
        {
            // Searches depth-first in child order; a DynaSearch is returned without looking inside
            // it, and null comes back when none has been built yet.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if ((child as DynaSearch ?? _findDynaSearch(child)) is DynaSearch found)
                    return found;
            }
            return null;
        }
    }
}
