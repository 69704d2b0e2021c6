/*
 * Inner editable list of sheets order rows. It does not create a view model of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Core.UserControls.DynaSheetsOrderRows
{
    /// <summary>
    /// Logica di interazione per SheetsOrderRowsInnerEditableList.xaml
    /// </summary>
    public partial class SheetsOrderRowsInnerEditableList : UserControl
    {
        public SheetsOrderRowsInnerEditableList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the button's command on mouse press when CanExecute allows it, then marks the event
        /// handled. The bubbling mouse-down then never reaches the Button, so its Click command
        /// does not fire a second time on release.
        /// </summary>
        private void Button_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Button button = (Button)sender;
            if (button.Command.CanExecute(button.CommandParameter))
            {
                button.Command.Execute(button.CommandParameter);
            }
            e.Handled = true;
        }
    }
}
