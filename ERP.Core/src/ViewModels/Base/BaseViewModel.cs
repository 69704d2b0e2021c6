using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Threading;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Windows;
using Infralution.Localization.Wpf;
using MaterialDesignThemes.Wpf;

namespace ERP.Core.ViewModels.Base
{
    /// <summary>
    /// Base of every view model: property change notification, the frame the screen is shown in
    /// (<see cref="ApplicationFunctionalityString"/>), the window that hosts it, its own database
    /// context, dialogs, and a validation timer that re-reads the commands' states.
    /// </summary>
    public abstract class BaseViewModel : INotifyPropertyChanged, IDisposable
    {
        private DynaWindow _window;
        private ErpDatabaseContainer _dbContext;
        private bool _isLoading;
        private bool _disposed;

        /// <summary>
        /// With <paramref name="shouldObserveErrors"/> a timer calls <see cref="OnValidationTickElapsed"/>
        /// every two seconds, so that commands follow changes that raise no notification. Every
        /// view model hears culture changes (<see cref="OnCurrentCulturePropertyChangedEventHandler"/>);
        /// <paramref name="dynamicCulturePropertyBinding"/> marks those whose texts are bound to
        /// the culture.
        /// </summary>
        protected BaseViewModel(bool shouldObserveErrors = false, bool dynamicCulturePropertyBinding = false)
        {
            ApplicationFunctionalityString = "Custom";
            CultureManager.UICultureChanged += _onUICultureChanged;

            if (shouldObserveErrors)
            {
                ValidatorTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(2) };
                ValidatorTimer.Tick += async (sender, e) => await OnValidationTickElapsed();
                ValidatorTimer.Start();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The frame <c>ContentPresenterTemplate</c> wraps the screen in (EditableList, ViewList,
        /// Custom...).
        /// </summary>
        public string ApplicationFunctionalityString { get; set; }

        /// <summary>
        /// The program's current main window.
        /// </summary>
        public static BaseWindow CurrentWindow => BaseWindow.CurrentWindow;

        /// <summary>
        /// The window the screen is shown in; setting it calls <see cref="OnWindowSet"/>.
        /// </summary>
        public DynaWindow Window
        {
            get { return _window; }
            set
            {
                _window = value;
                if (value != null)
                    OnWindowSet();
            }
        }

        /// <summary>
        /// The actions bar the screen's window shows; none unless the screen sets or overrides it.
        /// </summary>
        public virtual System.Windows.Controls.UserControl WindowActions
        {
            get { return _windowActions; }
            set
            {
                _windowActions = value;
                NotifyPropertyChanged(nameof(WindowActions));
            }
        }

        private System.Windows.Controls.UserControl _windowActions;

        /// <summary>
        /// The view model's own context, opened on first use on the selected database.
        /// </summary>
        public ErpDatabaseContainer DbContext
        {
            get
            {
                if (_dbContext == null)
                    _dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                return _dbContext;
            }
            set { _dbContext = value; }
        }

        public DispatcherTimer ValidatorTimer { get; set; }

        /// <summary>
        /// Set once the view model is being released: lazily built commands are no longer created.
        /// </summary>
        public bool CanDispose { get; set; }

        public bool IsOpenedInView { get; set; }

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged(nameof(IsLoading));
            }
        }

        public virtual Task OnValidationTickElapsed()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs the timer's work once now, without waiting for its first tick.
        /// </summary>
        public async void PerformFirstTick() => await OnValidationTickElapsed();

        public virtual void OnWindowSet()
        {
        }

        public virtual void OnAfterWindowLoaded()
        {
        }

        public virtual bool CanCloseWindow()
        {
            return true;
        }

        /// <summary>
        /// Called when the hidden F1 mode is switched on or off.
        /// </summary>
        public virtual void OnF1Changed()
        {
        }

        /// <summary>
        /// Shows the content as a modal dialog over the current window (or the dialog host named
        /// by <paramref name="dialogIdentifier"/>).
        /// </summary>
        public void ShowDialog(object contentPresenterTemplate, object dialogIdentifier = null)
        {
            _ = DialogHost.Show(contentPresenterTemplate, string.IsNullOrEmpty(dialogIdentifier as string) ? null : dialogIdentifier);
        }

        /// <summary>
        /// Closes the dialog opened with <see cref="ShowDialog"/>; the value given is the dialog's
        /// result.
        /// </summary>
        public void CloseDialog(object dialogResult = null)
        {
            DialogHost.CloseDialogCommand.Execute(dialogResult, null);
        }

        /// <summary>
        /// Texts are read again when the UI culture changes.
        /// </summary>
        protected virtual void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
            NotifyPropertyChanged(string.Empty);
        }

        private void _onUICultureChanged(object sender, EventArgs e)
        {
            OnCurrentCulturePropertyChangedEventHandler(this, new PropertyChangedEventArgs(nameof(CultureManager.UICulture)));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            if (disposing)
            {
                CultureManager.UICultureChanged -= _onUICultureChanged;
                ValidatorTimer?.Stop();
            }
            _disposed = true;
        }
    }
}
