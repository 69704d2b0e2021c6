using System.Windows.Controls;

namespace ERP.Core.UserControls.Estimates.Sections
{
    /// <summary>
    /// Logica di interazione per LastQuotations.xaml
    /// </summary>
    public partial class LastQuotations : UserControl
    {
        /// <summary>
        /// Relies on an inherited DataContext; the constructor only loads the XAML.
        /// </summary>
        public LastQuotations()
        {
            InitializeComponent();
        }
    }
}
