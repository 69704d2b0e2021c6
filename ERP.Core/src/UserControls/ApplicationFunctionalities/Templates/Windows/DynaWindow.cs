/*
 * Base window for the application's windows. It lazily opens a database container from the
 * selected connection string and can keep itself centred on the work area when resized. Escape
 * closes it, with an optional confirmation, and Ctrl+Space opens the spotlight window. Subclasses
 * set Snackbar before calling Enqueue and may override HandleEsc, which the constructor hooks to
 * PreviewKeyDown.
 */
global using SolmelioWindow = ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow;
using System;
using MaterialDesignThemes.Wpf;
using System.Windows;
using ERP.Core.Interfaces;
using ERP.Database;
using MahApps.Metro.Controls;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Components;
using MahApps.Metro.Controls.Dialogs;
using System.Windows.Input;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows
{
    public class DynaWindow : MetroWindow
    {
        ErpDatabaseContainer _dbContext;

        /// <summary>
        /// The container is created on first read. Assigning a new value disposes the current
        /// container first, so callers must not keep using the one that was replaced.
        /// </summary>
        public ErpDatabaseContainer DbContext
        {
            get
            {
                if (_dbContext == null)
                    _dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);

                return _dbContext;
            }
            set
            {
                if (_dbContext != null)
                    _dbContext.Dispose();

                _dbContext = value;
            }
        }

        public Snackbar Snackbar;
        KeyGesture _spotLightGesture = new KeyGesture(Key.Space, ModifierKeys.Control);
        DelegateCommand _openDynaSpotlightCommand;

        public DynaWindow(ErpDatabaseContainer dbContext = null, bool shouldCenter = false)
        {
            // A null container is accepted here, since the getter creates one when it is first
            // needed.
            _dbContext = dbContext;

            if (shouldCenter)
                SizeChanged += DynaWindow_SizeChanged;

            this.PreviewKeyDown += HandleEsc;
        }

        /// <summary>
        /// Shifts the window by half the size change, so a height growing from 400 to 600 moves Top
        /// up by 100; CenterInScreen then places the window from the work area.
        /// </summary>
        private void DynaWindow_SizeChanged(object sender, SizeChangedEventArgs sizeInfo)
        {
            if (sizeInfo.HeightChanged)
                this.Top += (sizeInfo.PreviousSize.Height - sizeInfo.NewSize.Height) / 2;

            if (sizeInfo.WidthChanged)
                this.Left += (sizeInfo.PreviousSize.Width - sizeInfo.NewSize.Width) / 2;

            CenterInScreen();
        }

        /// <summary>
        /// Setting the minimum and maximum to the same values locks the window at width by height.
        /// </summary>
        public void SetStaticDimensions(int width, int height)
        {
            this.MaxWidth = width;
            this.MaxHeight = height;
            this.MinWidth = width;
            this.MinHeight = height;
        }

        public void CenterInScreen()
        {
            double width = ActualWidth;
            double height = ActualHeight;

            // With a work area 1920 wide starting at 0 and a window 800 wide, Left becomes 560.
            Left = (SystemParameters.WorkArea.Width - width) / 2 + SystemParameters.WorkArea.Left;
            Top = (SystemParameters.WorkArea.Height - height) / 2 + SystemParameters.WorkArea.Top;
        }

        public void Enqueue(string message)
        {
            this.Snackbar.MessageQueue.Enqueue(message);
        }

        public virtual async void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // When this setting is on, a session whose UserId isn't 1, or no session at all,
                // gets a Yes/No dialog; otherwise Escape closes the window directly.
                if (AppSettings.GetValue<bool>("ShouldWarnEscWindowClosing"))
                {
                    if (SessionHandler.CurrentSession?.UserId != 1)
                    {
                        MetroDialogSettings mySettings = new MetroDialogSettings()
                        {
                            AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                            NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                        };

                        MessageDialogResult result = await DialogManager.ShowMessageAsync(this, App.Resources.GetByKey("Dialogs.ConfirmEscClose.Message.Text"),
                                                                              string.Empty, MessageDialogStyle.AffirmativeAndNegative, mySettings);

                        if (result == MessageDialogResult.Affirmative)
                            this.Close();
                    }
                    else
                        this.Close();
                }
                else
                    this.Close();
            }
        }

        public DelegateCommand OpenDynaSpotlightCommand
        {
            get
            {
                // The command is built once and reused, so bindings get the same instance every
                // time.
                if (_openDynaSpotlightCommand == null)
                {
                    _openDynaSpotlightCommand = new DelegateCommand(
                      param => 
                      {
                          OpenDynaSpotlight(param);
                          return; 
                      });
                }

                return _openDynaSpotlightCommand;
            }
        }

        public void OpenDynaSpotlight(object param)
        {
            // The parameter is expected to be the KeyBinding that fired, and only a gesture
            // matching Ctrl+Space opens the spotlight.
            KeyGesture keyGesture = (param as KeyBinding).Gesture as KeyGesture;

            if (keyGesture.Key == _spotLightGesture.Key && keyGesture.Modifiers == _spotLightGesture.Modifiers)
                WindowsManager.OpenWindow(new DynaSpotlightWindow(), "Spotlight");
        }
    }
}
