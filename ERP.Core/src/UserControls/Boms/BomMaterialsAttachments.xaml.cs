using System.Windows.Controls;

namespace ERP.Core.UserControls.Boms
{
    /// <summary>
    /// Lógica de interacción para BomMaterialsAttachments.xaml
    /// </summary>
    public partial class BomMaterialsAttachments : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public BomMaterialsAttachments()
        {
            // No DataContext is set; the bindings rely on the one inherited from the parent.
            this.InitializeComponent();
        }
    }
}
