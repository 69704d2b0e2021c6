using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Boms
{
    /// <summary>
    /// Logica di interazione per BomsDynaSearchList.xaml
    /// </summary>
    public partial class BomsDynaSearchList : UserControl
    {
        /// <summary>
        /// Only loads the XAML; the data context is inherited.
        /// </summary>
        public BomsDynaSearchList()
        {
            InitializeComponent();
        }
    }
}
