using System.Windows.Controls;

namespace ERP.Core.UserControls.InterventionCheckListRows
{
    /// <summary>
    /// Interaction logic for InterventionCheckListRowsViewList.xaml
    /// </summary>
    public partial class InterventionCheckListRowsViewList : UserControl, DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InterventionCheckListRowsViewList"/> class.
        /// </summary>
        public InterventionCheckListRowsViewList()
        {
            // Read-only checklist list with no view model of its own; it binds through the
            // inherited DataContext.
            InitializeComponent();
        }

        #endregion Constructors
    }
}
