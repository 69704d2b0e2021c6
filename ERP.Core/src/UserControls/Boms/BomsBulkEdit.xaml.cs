using System.Windows.Controls;

namespace ERP.Core.UserControls.Boms
{
    /// <summary>
    /// Lógica de interacción para BomsBulkEdit.xaml
    /// </summary>
    public partial class BomsBulkEdit : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public BomsBulkEdit()
        {
            // The bulk edit fields bind to the inherited DataContext.
            this.InitializeComponent();
        }
    }
}
