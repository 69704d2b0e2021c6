using System.Windows.Controls;

namespace ERP.Core.UserControls.Interventions
{
    /// <summary>
    /// SearchList
    /// </summary>
    public partial class InterventionsSearchList : UserControl, DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InterventionsSearchList"/> class.
        /// </summary>
        public InterventionsSearchList()
        {
            // No view model is created here; the list relies on an inherited or externally
            // assigned DataContext.
            InitializeComponent();
        }

        #endregion Constructors
    }
}
