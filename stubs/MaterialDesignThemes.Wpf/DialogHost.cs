// Stand-in for the MaterialDesignThemes DialogHost and DrawerHost, which NuGet does not serve here: dialogs open in a modal window and end with the close command's parameter.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MaterialDesignThemes.Wpf
{
    public class DialogOpenedEventArgs : RoutedEventArgs
    {
        public DialogOpenedEventArgs(object content)
        {
            Content = content;
        }

        public object Content { get; }
    }

    public class DialogClosingEventArgs : RoutedEventArgs
    {
        public DialogClosingEventArgs(object parameter)
        {
            Parameter = parameter;
        }

        /// <summary>The parameter the close command was given.</summary>
        public object Parameter { get; }
    }

    public class DialogHost : ContentControl
    {
        /// <summary>Closes the open dialog; its parameter becomes the result of <see cref="Show(object, object)"/>.</summary>
        public static readonly RoutedCommand CloseDialogCommand = new RoutedCommand(nameof(CloseDialogCommand), typeof(DialogHost));

        public static readonly DependencyProperty IdentifierProperty = DependencyProperty.Register(
            nameof(Identifier), typeof(object), typeof(DialogHost), new PropertyMetadata(null));

        private static readonly List<DialogHost> LoadedHosts = new List<DialogHost>();

        public DialogHost()
        {
            Loaded += (s, e) => LoadedHosts.Add(this);
            Unloaded += (s, e) => LoadedHosts.Remove(this);
        }

        /// <summary>The name <see cref="Show(object, object)"/> finds this host by.</summary>
        public object Identifier
        {
            get => GetValue(IdentifierProperty);
            set => SetValue(IdentifierProperty, value);
        }

        /// <summary>
        /// Shows <paramref name="content"/> modally and returns the parameter of the close command
        /// that ended it (null when the window is closed otherwise). The identifier names the host
        /// whose window owns the dialog; without such a host the active window owns it.
        /// </summary>
        public static Task<object> Show(object content, object dialogIdentifier)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess())
                return dispatcher.InvokeAsync(() => ShowModal(content, dialogIdentifier)).Task;
            return Task.FromResult(ShowModal(content, dialogIdentifier));
        }

        private static object ShowModal(object content, object dialogIdentifier)
        {
            object result = null;
            var window = new Window
            {
                Content = content,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ShowInTaskbar = false,
                ResizeMode = ResizeMode.NoResize,
            };
            var host = LoadedHosts.FirstOrDefault(x => dialogIdentifier != null && Equals(x.Identifier, dialogIdentifier));
            window.Owner = host != null
                ? Window.GetWindow(host)
                : Application.Current?.Windows.OfType<Window>().FirstOrDefault(candidate => candidate.IsActive);
            window.CommandBindings.Add(new CommandBinding(CloseDialogCommand, (s, e) =>
            {
                result = e.Parameter;
                window.Close();
            }));
            window.ShowDialog();
            window.Content = null;
            return result;
        }
    }

    public class DrawerHost : ContentControl
    {
        /// <summary>Closes the drawers of the host it is raised in.</summary>
        public static readonly RoutedCommand CloseDrawerCommand = new RoutedCommand(nameof(CloseDrawerCommand), typeof(DrawerHost));

        public static readonly DependencyProperty IsLeftDrawerOpenProperty = DependencyProperty.Register(
            nameof(IsLeftDrawerOpen), typeof(bool), typeof(DrawerHost), new PropertyMetadata(false));

        public DrawerHost()
        {
            CommandBindings.Add(new CommandBinding(CloseDrawerCommand, (s, e) => IsLeftDrawerOpen = false));
        }

        public bool IsLeftDrawerOpen
        {
            get => (bool)GetValue(IsLeftDrawerOpenProperty);
            set => SetValue(IsLeftDrawerOpenProperty, value);
        }
    }
}
