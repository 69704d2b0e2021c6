using System.Windows.Controls;

namespace ERP.Core.UserControls.Estimates.Sections
{
    /// <summary>
    /// Logica di interazione per BomInfos.xaml
    /// </summary>
    public partial class BomInfos : UserControl
    {
        /// <summary>
        /// DataContext comes from the hosting element; nothing is assigned in code-behind.
        /// </summary>
        public BomInfos()
        {
            InitializeComponent();
        }
    }
}
