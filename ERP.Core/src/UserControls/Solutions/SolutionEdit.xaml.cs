/*
 * Code-behind for a control that edits a solution known only by its id, which is passed with the
 * solutions list view model to the edit view model that becomes the data context.
 */
using System.Windows.Controls;
using System.Windows.Markup;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Solutions
{
    public partial class SolutionEdit : DynaUserControl
    {
        #region Constructors

        public SolutionEdit()
        {
            InitializeComponent();
        }

        public SolutionEdit(SolutionsEditableListViewModel editableListViewModel, int solutionId)
        {
            DataContext = new SolutionEditViewModel(editableListViewModel, solutionId);
            InitializeComponent();
        }

        #endregion
    }
}
