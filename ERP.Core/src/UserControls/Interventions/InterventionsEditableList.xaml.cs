using ERP.Core.ViewModels;

using System.Windows.Controls;

namespace ERP.Core.UserControls.Interventions
{
    /// <summary>
    /// EditableList
    /// </summary>
    public partial class InterventionsEditableList : UserControl, DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InterventionsEditableList"/> class.
        /// </summary>
        public InterventionsEditableList()
        {
            // This list always creates its own view model with the flag set to true, set before
            // the layout loads so bindings find it at once.
            DataContext = new InterventionsEditableListViewModel(true);

            InitializeComponent();
        }

        #endregion Constructors
    }
}
