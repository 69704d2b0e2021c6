// Stand-in for the dialog surface of MahApps.Metro, which NuGet does not serve here: a small modal window with a message and buttons.
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls.Dialogs
{
    internal sealed class DialogWindow : Window
    {
        private readonly StackPanel _buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
        private readonly StackPanel _body = new StackPanel { Margin = new Thickness(16) };

        public DialogWindow(Window owner, string title, string message)
        {
            Title = title;
            if (owner != null && owner.IsLoaded)
            {
                Owner = owner;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            MinWidth = 320;
            MaxWidth = 640;
            if (message != null)
                _body.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 12) });
            _body.Children.Add(_buttons);
            Content = _body;
        }

        /// <summary>Puts an element (an input box, a progress bar) between the message and the buttons.</summary>
        public void AddBody(UIElement element)
        {
            _body.Children.Insert(_body.Children.Count - 1, element);
        }

        public Button AddButton(string text, bool isDefault, bool isCancel, RoutedEventHandler click)
        {
            var button = new Button { Content = text, MinWidth = 80, Margin = new Thickness(8, 0, 0, 0), IsDefault = isDefault, IsCancel = isCancel };
            button.Click += click;
            _buttons.Children.Add(button);
            return button;
        }
    }
}
