using System.Windows.Controls;

namespace ERP.Core.UserControls.Estimates.Sections
{
    /// <summary>
    /// Logica di interazione per LotAdd.xaml
    /// </summary>
    public partial class LotAdd : UserControl
    {
        /// <summary>
        /// Its DataContext is inherited from the parent element.
        /// </summary>
        public LotAdd()
        {
            InitializeComponent();
        }
    }
}
