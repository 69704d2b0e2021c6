/*
 * Wraps the given view model in a DynaWindow, which becomes the view model's Window and its
 * DataContext before InitializeComponent runs.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows
{
    /// <summary>
    /// Interaction logic for AttachmentsWindow.xaml
    /// </summary>
    public partial class AttachmentsWindow : DynaWindow
    {
        public AttachmentsWindow(ViewModels.Base.BaseViewModel baseViewModel) : base(null, false)
        {
            baseViewModel.Window = this;
            this.DataContext = baseViewModel;

            InitializeComponent();
        }
    }
}
