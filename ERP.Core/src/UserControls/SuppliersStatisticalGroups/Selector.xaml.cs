/*
 * Code-behind for a suppliers statistical group selector that only loads its XAML.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.SuppliersStatisticalGroups
{
    public partial class Selector : DynaUserControl
    {
        #region Constructors

        public Selector()
        {
            InitializeComponent();
        }

        #endregion
    }
}
