/*
 * Opens windows with a title looked up by resource key and wires their lifecycle. Methods without
 * NoDispose in their name go through SetChildWindowEvents. On close it runs the caller's callback,
 * disposes a disposable view model, re-enables the owner and clears the DataContext; after the
 * first render it calls OnAfterWindowLoaded. The NoDispose methods skip it, so their view model is
 * neither disposed nor cleared. OpenWindow shows a window modelessly and returns at once, while
 * OpenWindowDialog uses ShowDialog, which blocks until the window closes. Handlers are attached
 * before the window is shown, so they are in place for the whole session.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using System;
using System.ComponentModel;
using System.Windows;

namespace ERP.Core.UserControls.ApplicationFunctionalities
{ 
    public static class WindowsManager
    {

        /// <summary>
        /// Sets the title and shows the window, with no handlers, so the DataContext stays set and
        /// is not disposed after the window closes.
        /// </summary>
        public static void OpenWindowNoDispose(DynaWindow childWindow, string nameResourceKey)
        {
            childWindow.Title = App.Resources.GetByKey(nameResourceKey);
            childWindow.Show();
        }
        /// <summary>
        /// Modal; on close only the callback runs, with no dispose, no owner re-enable and no
        /// OnAfterWindowLoaded call.
        /// </summary>
        public static void OpenWindowDialogNoDispose(DynaWindow childWindow, string nameResourceKey,Action onClosed = null)
        {
            childWindow.Title = App.Resources.GetByKey(nameResourceKey);
            childWindow.Closed += (sender, e) =>
            {
                if (onClosed != null)
                {
                    onClosed();
                }
            };
            // ShowDialog blocks until the window closes, so onClosed has already run by the time
            // this method returns.
            childWindow.ShowDialog();
        }
        /// <summary>
        /// Shared by every opener without NoDispose in its name. The lambdas capture the
        /// childWindow parameter itself, so each sees the other's changes to it.
        /// </summary>
        private static void SetChildWindowEvents(Window childWindow, Action onClosed = null)
        {
            childWindow.Closed += (sender, e) =>
            {
                if (onClosed != null)
                {
                    onClosed();
                }
                // Search list windows keep their view model undisposed. Any other IDisposable
                // DataContext is disposed after the callback has run, so the callback can still
                // read it.
                if (childWindow.DataContext is IDisposable && !(childWindow is SearchListWindow) && !(childWindow is DynaSearchListWindow))
                {
                    (childWindow.DataContext as IDisposable).Dispose();
                }
                // Undoes the IsEnabled = false set by the owner overloads of OpenWindow; an owner
                // that was never disabled is left as it is.
                if (childWindow.Owner != null && childWindow.Owner.IsEnabled == false)
                {
                    childWindow.Owner.IsEnabled = true;
                }
                childWindow.DataContext = null;
                // Sets the captured variable, not the window, to null; a later ContentRendered
                // then sees null and returns early.
                childWindow = null;
            };
            // ContentRendered fires after the window's content first renders, and the view model's
            // OnAfterWindowLoaded runs at that point.
            childWindow.ContentRendered += (sender, e) =>
            {
                if (childWindow == null)
                {
                    return;
                }
                if (childWindow.DataContext is BaseViewModel)
                {
                    (childWindow.DataContext as BaseViewModel).OnAfterWindowLoaded();
                }
            };
        }

        /// <summary>
        /// The Closing handler receives a CancelEventArgs and can set Cancel to keep the dialog
        /// open.
        /// </summary>
        public static void OpenWindowDialogNoDispose(DynaWindow childWindow, string nameResourceKey,CancelEventHandler willCloseEvent)
        {
            childWindow.Title = App.Resources.GetByKey(nameResourceKey);
            childWindow.Closing += willCloseEvent;
            childWindow.ShowDialog();
        }

        /// <summary>
        /// Modal with an owner. The owner is re-enabled on close but never disabled here, the view
        /// model is not disposed, and OnAfterWindowLoaded still runs after render.
        /// </summary>
        public static void OpenWindowDialogNoDispose(Window childWindow, Window owner, string nameResourceKey,Action onClosed,CancelEventHandler willCloseEvent)
        {
            childWindow.Owner = owner;
            childWindow.Title = App.Resources.GetByKey(nameResourceKey);
            childWindow.Closed += (sender, e) =>
            {
                if (onClosed != null)
                {
                    onClosed();
                }
                if (childWindow.Owner != null && childWindow.Owner.IsEnabled == false)
                {
                    childWindow.Owner.IsEnabled = true;
                }
            };
            childWindow.ContentRendered += (sender, e) =>
            {
                if (childWindow == null)
                {
                    return;
                }
                if (childWindow.DataContext is BaseViewModel)
                {
                    (childWindow.DataContext as BaseViewModel).OnAfterWindowLoaded();
                }
            };
            childWindow.Closing += willCloseEvent;
            childWindow.ShowDialog();
        }


        public static void OpenWindow(DynaWindow childWindow, string nameResourceKey)
        {
            childWindow.Title = App.Resources.GetByKey(nameResourceKey);
            SetChildWindowEvents(childWindow);
            childWindow.Show();
        }
        public static void OpenWindow(DynaWindow childWindow, string nameResourceKey, CancelEventHandler willCloseEvent)
        {
            childWindow.Title = App.Resources.GetByKey(nameResourceKey);
            SetChildWindowEvents(childWindow);
            childWindow.Closing += willCloseEvent;
            childWindow.Show();
        }
        public static void OpenWindow(Window childWindow, string nameResourceKey,Action onClosed,CancelEventHandler willCloseEvent)
        {
            childWindow.Title = App.Resources.GetByKey(nameResourceKey);
            SetChildWindowEvents(childWindow, onClosed);
            // Of the overloads, only this one checks willCloseEvent for null before attaching it.
            if (willCloseEvent != null)
            {
                childWindow.Closing += willCloseEvent;
            }
            childWindow.Show();
        }
        public static void OpenWindow(Window childWindow, string nameResourceKey, Action onClosed)
        {
            childWindow.Title = App.Resources.GetByKey(nameResourceKey);
            SetChildWindowEvents(childWindow, onClosed);
            childWindow.Show();
        }
        /// <summary>
        /// Disables the owner so it takes no input while the modeless child is open;
        /// SetChildWindowEvents re-enables it on close. owner must not be null, since IsEnabled is
        /// set on it directly.
        /// </summary>
        public static void OpenWindow(DynaWindow childWindow, Window owner, string nameResourceKey)
        {
            childWindow.Owner = owner;
            childWindow.Owner.IsEnabled = false;
            childWindow.Title = App.Resources.GetByKey(nameResourceKey);
            SetChildWindowEvents(childWindow);
            childWindow.Show();
        }
        public static void OpenWindow(Window childWindow, Window owner, string nameResourceKey,Action onClosed)
        {
            childWindow.Owner = owner;
            childWindow.Owner.IsEnabled = false;
            childWindow.Title = App.Resources.GetByKey(nameResourceKey);
            SetChildWindowEvents(childWindow, onClosed);
            childWindow.Show();
        }
        /// <summary>
        /// The owner is not disabled here because ShowDialog already keeps other windows unusable
        /// until the dialog closes.
        /// </summary>
        public static void OpenWindowDialog(Window childWindow, Window owner, string nameResourceKey = null)
        {
            childWindow.Owner = owner;
            childWindow.Title = App.Resources.GetByKey(nameResourceKey);
            SetChildWindowEvents(childWindow);
            childWindow.ShowDialog();
        }
        public static void OpenWindowDialog(Window childWindow, Window owner, string nameResourceKey,Action onClosed)
        {
            childWindow.Owner = owner;
            childWindow.Title = App.Resources.GetByKey(nameResourceKey);
            SetChildWindowEvents(childWindow, onClosed);
            childWindow.ShowDialog();
        }
        public static void OpenWindowDialog(Window childWindow, Window owner, string nameResourceKey, Action onClosed, CancelEventHandler willCloseEvent)
        {
            childWindow.Owner = owner;
            childWindow.Title = App.Resources.GetByKey(nameResourceKey);
            SetChildWindowEvents(childWindow, onClosed);
            childWindow.Closing += willCloseEvent;
            childWindow.ShowDialog();
        }
        public static void OpenWindowDialog(Window childWindow, string nameResourceKey, Action onClosed)
        {
            childWindow.Title = App.Resources.GetByKey(nameResourceKey);
            SetChildWindowEvents(childWindow, onClosed);
            childWindow.ShowDialog();
        }
        public static void OpenWindowDialog(Window childWindow, string nameResourceKey, Action onClosed, CancelEventHandler willCloseEvent)
        {
            childWindow.Title = App.Resources.GetByKey(nameResourceKey);
            SetChildWindowEvents(childWindow, onClosed);
            childWindow.Closing += willCloseEvent;
            childWindow.ShowDialog();
        }
        public static void CloseWindow()
        {
        }
        public static void SetCurrentWindow()
        {
        }
    }
}
