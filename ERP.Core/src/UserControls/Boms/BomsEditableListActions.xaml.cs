using System.Windows.Controls;

namespace ERP.Core.UserControls.Boms
{
    /// <summary>
    /// Lógica de interacción para BomsEditableListActions.xaml
    /// </summary>
    public partial class BomsEditableListActions : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public BomsEditableListActions()
        {
            // Binds through the inherited DataContext, typically the owning list view model.
            this.InitializeComponent();
        }
    }
}
