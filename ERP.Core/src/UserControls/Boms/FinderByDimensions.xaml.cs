using System.Windows.Controls;

namespace ERP.Core.UserControls.Boms
{
    /// <summary>
    /// Lógica de interacción para FinderByDimensions.xaml
    /// </summary>
    public partial class FinderByDimensions : UserControl, DynaUserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public FinderByDimensions()
        {
            // Leaves DataContext unset, so bindings use the one inherited from the parent element.
            this.InitializeComponent();
        }
    }
}
