using System.Windows;

namespace ERP.Core.UserControls.Carriers
{
    /// <summary>
    /// Logica di interazione per CarriersEditableListActions.xaml
    /// </summary>
    public partial class CarriersEditableListActions
    {
        public CarriersEditableListActions()
        {
            // DataContext is inherited from the host, so the actions bind to the surrounding
            // editable list's view model.
            InitializeComponent();
        }
    }
}
