using System.Windows.Controls;

namespace ERP.Core.UserControls.Qualities
{
    /// <summary>
    /// The minimum m2 prices of the chosen qualities, edited in place; DataContext is the list of
    /// quality models its caller hands in, saved by the caller when the window closes.
    /// </summary>
    public partial class QualitiesM2MinimumPrices : UserControl
    {
        public QualitiesM2MinimumPrices()
        {
            InitializeComponent();
        }
    }
}
