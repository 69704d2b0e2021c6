/*
 * Code-behind for the score type list, which creates its own view model before loading the markup
 * so bindings find it.
 */
using System.Windows;
using System.Windows.Controls;

using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.ScoreTypes
{
    public partial class ScoreTypesEditableList : UserControl, DynaUserControl
    {
        #region Lifecycle

        public ScoreTypesEditableList()
        {
            DataContext = new ScoreTypesEditableListViewModel(true);
            InitializeComponent();
        }

        #endregion
    } // class
} // namespace
