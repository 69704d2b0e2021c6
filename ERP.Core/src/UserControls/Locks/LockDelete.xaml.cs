/*
 * Loads the LockDelete markup and sets no DataContext of its own, so its bindings resolve against
 * an inherited or assigned one.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.Locks
{
    /// <summary>
    /// Interaction logic for LockDelete.xaml
    /// </summary>
    public partial class LockDelete : UserControl, DynaUserControl
    {
        #region Constructors
        public LockDelete()
        {
            InitializeComponent();
        }
        #endregion //Constructors
    }
}
