/*
 * Binds a view model to a notes window and registers the window as its Window before the XAML
 * loads. The button handler moves keyboard focus to the note text area.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows
{
    /// <summary>
    /// Interaction logic for NotesWindow.xaml
    /// </summary>
    public partial class NotesWindow : DynaWindow
    {
        public NotesWindow(ViewModels.Base.BaseViewModel baseViewModel) : base(null, false)
        {
            baseViewModel.Window = this;
            this.DataContext = baseViewModel;
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.NoteTextArea.Focus();
        }
    }
}
