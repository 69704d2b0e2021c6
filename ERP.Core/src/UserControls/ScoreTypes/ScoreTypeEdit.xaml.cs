/*
 * Code-behind for the score type edit form; the full constructor passes the list view model and
 * the id of the score type to edit into the view model the markup binds to.
 */
using System.Windows;
using System.Windows.Controls;

using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.ScoreTypes
{
    public partial class ScoreTypeEdit : UserControl, DynaUserControl
    {
        #region Lifecycle

        public ScoreTypeEdit()
        {
            InitializeComponent();
        }

        public ScoreTypeEdit(ScoreTypesEditableListViewModel editableListViewModel, int scoreTypeId)
        {
            // Set before the markup loads.
            DataContext = new ScoreTypeEditViewModel(editableListViewModel, scoreTypeId);
            InitializeComponent();
        }

        #endregion
    } // class
} // namespace
