/*
 * Code-behind for the score type add form; the full constructor wraps the list view model and the
 * new model in the view model that the markup binds to.
 */
using System.Windows;
using System.Windows.Controls;

using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.ScoreTypes
{
    public partial class ScoreTypeAdd : UserControl, DynaUserControl
    {
        #region Lifecycle

        public ScoreTypeAdd()
        {
            InitializeComponent();
        }

        public ScoreTypeAdd(ScoreTypesEditableListViewModel editableListViewModel, ScoreTypeModel model)
        {
            // Set before InitializeComponent so bindings see it at once.
            DataContext = new ScoreTypeAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }

        #endregion
    } // class
} // namespace
