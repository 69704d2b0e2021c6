// Stand-in for the MaterialDesignThemes snackbar, which NuGet does not serve here: a plain control that shows each queued message for a few seconds.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace MaterialDesignThemes.Wpf
{
    public interface ISnackbarMessageQueue
    {
        void Enqueue(object content);
    }

    /// <summary>Messages waiting to be shown, one after another, by the snackbar that owns the queue.</summary>
    public class SnackbarMessageQueue : ISnackbarMessageQueue
    {
        private readonly Queue<object> _pending = new Queue<object>();
        private readonly TimeSpan _duration;
        private Snackbar _snackbar;
        private DispatcherTimer _timer;

        public SnackbarMessageQueue() : this(TimeSpan.FromSeconds(3))
        {
        }

        public SnackbarMessageQueue(TimeSpan messageDuration)
        {
            _duration = messageDuration;
        }

        public void Enqueue(object content)
        {
            var dispatcher = _snackbar?.Dispatcher ?? Application.Current?.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke(new Action(() => Enqueue(content)));
                return;
            }
            _pending.Enqueue(content);
            if (_timer == null || !_timer.IsEnabled)
                ShowNext();
        }

        internal void Attach(Snackbar snackbar)
        {
            _snackbar = snackbar;
            if (_pending.Count > 0)
                ShowNext();
        }

        private void ShowNext()
        {
            if (_snackbar == null)
                return;
            if (_pending.Count == 0)
            {
                _snackbar.Content = null;
                _snackbar.IsActive = false;
                return;
            }
            _snackbar.Content = _pending.Dequeue();
            _snackbar.IsActive = true;
            _timer ??= new DispatcherTimer(_duration, DispatcherPriority.Normal, (s, e) =>
            {
                _timer.Stop();
                ShowNext();
            }, _snackbar.Dispatcher);
            _timer.Start();
        }
    }

    public class Snackbar : ContentControl
    {
        public static readonly DependencyProperty MessageQueueProperty = DependencyProperty.Register(
            nameof(MessageQueue), typeof(SnackbarMessageQueue), typeof(Snackbar),
            new PropertyMetadata(null, (d, e) => (e.NewValue as SnackbarMessageQueue)?.Attach((Snackbar)d)));

        /// <summary>
        /// IsActive only switches Visibility here, so the message shows and hides at once. The
        /// MaterialDesignThemes Snackbar slides it in and out through its template.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(
            nameof(IsActive), typeof(bool), typeof(Snackbar), new PropertyMetadata(false,
                (d, e) => ((Snackbar)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        public Snackbar()
        {
            Visibility = Visibility.Collapsed;
            MessageQueue = new SnackbarMessageQueue();
        }

        public SnackbarMessageQueue MessageQueue
        {
            get => (SnackbarMessageQueue)GetValue(MessageQueueProperty);
            set => SetValue(MessageQueueProperty, value);
        }

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }
    }
}
