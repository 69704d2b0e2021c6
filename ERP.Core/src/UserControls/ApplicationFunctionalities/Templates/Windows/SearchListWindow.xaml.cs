using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows
{
    public partial class SearchListWindow : DynaWindow
    {
        /// <summary>
        /// Becomes true only when Escape closes the window; closing with the button leaves it
        /// false.
        /// </summary>
        public bool IsClosing;

        /// <summary>
        /// Passing true to the base constructor keeps the window centred as it resizes. When the
        /// content is a BaseSearchList, its recommended minimum size becomes the window's minimum.
        /// </summary>
        public SearchListWindow(UserControl content) : base(null, true)
        {
            InitializeComponent();

            this.DataContext = content.DataContext;
            ContentControl.Content = content;

            if (content is BaseSearchList searchList)
            {
                MinWidth = searchList.RecommendedMinWidth;
                MinHeight = searchList.RecommendedMinHeight;
            }
        }

        #region Events

        private void ContentControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // MinHeight follows the larger of the new and previous heights, so the content area
            // can grow but never shrinks back.
            if (e.NewSize.Height > e.PreviousSize.Height)
                (sender as ContentControl).MinHeight = e.NewSize.Height;
            else
                (sender as ContentControl).MinHeight = e.PreviousSize.Height;

            e.Handled = true;
        }

        #endregion

        #region Overrides

        public override void EndInit()
        {
            base.EndInit();

            // Focus goes to the search box once initialisation has finished.
            DynaSearch.Focus();
        }

        #endregion

        #region Methods

        public override void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                IsClosing = true;

                this.Close();
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion
    }
}
