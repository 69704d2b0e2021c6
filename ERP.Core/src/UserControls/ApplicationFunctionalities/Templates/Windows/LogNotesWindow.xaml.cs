/*
 * Shows a view model in a window where Escape runs the command bound to the LogNote element.
 */
using ERP.Core.ViewModels.Base;
using System.Windows.Input;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows
{
    /// <summary>
    /// Interaction logic for LogNotesWindow.xaml
    /// </summary>
    public partial class LogNotesWindow : DynaWindow
    {
        public LogNotesWindow(BaseViewModel baseViewModel) : base(null, false)
        {
            baseViewModel.Window = this;
            this.DataContext = baseViewModel;
            InitializeComponent();

            // PreviewKeyDown tunnels from the window down, so Escape is seen before any focused
            // child handles it.
            this.PreviewKeyDown += HandleEsc;
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                LogNote.Command.Execute(null);
            }
        }
    }
}
