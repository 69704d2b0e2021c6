using System.Windows.Controls;

namespace ERP.Core.UserControls.InterventionRows
{
    /// <summary>
    /// Interaction logic for InterventionRowsViewList.xaml
    /// </summary>
    public partial class InterventionRowsViewList : UserControl, DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InterventionRowsViewList"/> class.
        /// </summary>
        public InterventionRowsViewList()
        {
            // Read-only list with no view model of its own; it binds through the inherited
            // DataContext.
            InitializeComponent();
        }

        #endregion Constructors
    }
}
