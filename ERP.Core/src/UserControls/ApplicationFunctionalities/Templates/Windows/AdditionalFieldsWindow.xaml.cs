/*
 * Shows a view model in a window: the view model gets this window as its Window, becomes the data
 * context, and then the XAML loads.
 */
using ERP.Core.ViewModels.Base;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows
{
    /// <summary>
    /// Interaction logic for AdditionalFieldsWindow.xaml
    /// </summary>
    public partial class AdditionalFieldsWindow : DynaWindow
    {
        public AdditionalFieldsWindow(BaseViewModel baseViewModel) : base(null, false)
        {
            baseViewModel.Window = this;
            this.DataContext = baseViewModel;
            InitializeComponent();
        }
    }
}
