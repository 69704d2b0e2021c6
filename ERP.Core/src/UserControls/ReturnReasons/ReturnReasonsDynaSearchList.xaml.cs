#region Usings

using System.Windows.Controls;

#endregion

namespace ERP.Core.UserControls.ReturnReasons
{
    /// <summary>
    /// Interaction logic for ReturnReasonsDynaSearchList.xaml
    /// </summary>
    public partial class ReturnReasonsDynaSearchList : UserControl
    {
        #region Constructors

        /// <summary>
        /// Builds the XAML view only; no DataContext is set by this code.
        /// </summary>
        public ReturnReasonsDynaSearchList()
        {
            InitializeComponent();
        }

        #endregion
    }
}
