using System.Windows.Controls;

namespace ERP.Core.UserControls.Qualities
{
    /// <summary>
    /// The qualities list's actions on the selected rows (price comparison, minimum m2 prices).
    /// </summary>
    public partial class QualitiesEditableListActions : UserControl
    {
        /// <summary>
        /// Leaves DataContext unset; the list view model hosting the bar supplies its commands.
        /// </summary>
        public QualitiesEditableListActions()
        {
            InitializeComponent();
        }
    }
}
