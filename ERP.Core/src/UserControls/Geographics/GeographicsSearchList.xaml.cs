using System.Windows.Controls;

namespace ERP.Core.UserControls.Geographics
{
    /// <summary>
    /// SearchList
    /// </summary>
    public partial class GeographicsSearchList : UserControl, DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GeographicsSearchList"/> class.
        /// </summary>
        public GeographicsSearchList()
        {
            // No view model is created here; the search list relies on an inherited or externally
            // assigned DataContext.
            InitializeComponent();
        }

        #endregion Constructors
    }
}
