using ERP.Core.ViewModels;

using System.Windows.Controls;

namespace ERP.Core.UserControls.InterventionRows
{
    /// <summary>
    /// Interaction logic for InterventionRowsEditableList.xaml
    /// </summary>
    public partial class InterventionRowsEditableList : UserControl, DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InterventionRowsEditableList"/> class.
        /// </summary>
        public InterventionRowsEditableList()
        {
            // No view model is created here; the rows list binds to a DataContext supplied by its
            // parent.
            InitializeComponent();
        }

        #endregion Constructors
    }
}
