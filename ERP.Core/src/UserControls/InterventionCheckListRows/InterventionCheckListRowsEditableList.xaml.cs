using ERP.Core.ViewModels;

using System.Windows.Controls;

namespace ERP.Core.UserControls.InterventionCheckListRows
{
    /// <summary>
    /// EditableList
    /// </summary>
    public partial class InterventionCheckListRowsEditableList : UserControl, DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InterventionCheckListRowsEditableList"/> class.
        /// </summary>
        public InterventionCheckListRowsEditableList()
        {
            // No view model is created here; the checklist list binds to a DataContext supplied by
            // its parent.
            InitializeComponent();
        }

        #endregion Constructors
    }
}
