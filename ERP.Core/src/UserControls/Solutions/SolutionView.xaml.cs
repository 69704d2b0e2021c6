/*
 * Code-behind for a control that shows one solution: it accepts any editable list view model over
 * solution models and entities, not only the solutions list, and wraps it with the model in a
 * SolutionViewViewModel set as data context.
 */
using System.Windows.Controls;
using System.Windows.Markup;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.Solutions
{
    public partial class SolutionView : DynaUserControl
    {
        #region Constructors

        public SolutionView()
        {
            InitializeComponent();
        }

        public SolutionView(IEditableListViewModel<SolutionModel, Solution> editableListViewModel, SolutionModel model)
        {
            DataContext = new SolutionViewViewModel(editableListViewModel, model);
            InitializeComponent();
        }

        #endregion
    }
}
