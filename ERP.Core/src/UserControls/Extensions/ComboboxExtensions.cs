/*
 * Defines two attached boolean properties that change a ComboBox once it has loaded, when the
 * property is set to true and the session user is a guest. ShouldCheckIfUserIsGuest selects the
 * entry of a Dictionary<int, string> item source whose key equals the guest's id, then disables
 * the box. ShouldBlockIfUserIsGuest selects nothing and makes the box non-editable and disabled.
 * Both callbacks first re-enable the box, then read the guest's type from SessionHandler, then
 * attach a Loaded handler that queues the work on the dispatcher at Loaded priority. Only
 * SalesAgent, Commercial and Customer user types are acted on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ERP.Database;
using ERP.Domain.Components;
using ComboBox = System.Windows.Controls.ComboBox;

namespace ERP.Core.UserControls.Extensions
{
    public static class ComboboxExtensions
    {
        #region ShouldCheckIfUserIsGuest
        /// <summary>
        /// Defaults to false, and the callback runs only when a value different from the current
        /// one is set.
        /// </summary>
        public static readonly DependencyProperty ShouldCheckIfUserIsGuestProperty = DependencyProperty.RegisterAttached(
            "ShouldCheckIfUserIsGuest", typeof(bool), typeof(ComboboxExtensions), new PropertyMetadata(false, OnShouldCheckIfUserIsGuestChanged));
        public static void SetShouldCheckIfUserIsGuest(DependencyObject element, bool value)
        {
            element.SetValue(ShouldCheckIfUserIsGuestProperty, value);
        }
        public static bool GetShouldCheckIfUserIsGuest(DependencyObject element)
        {
            return (bool)element.GetValue(ShouldCheckIfUserIsGuestProperty);
        }
        private static void OnShouldCheckIfUserIsGuestChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ComboBox combobox)
            {
                if (!(e.NewValue is bool b))
                {
                    return;
                }

                // Re-enables the box before any check, so setting false, or a session whose user
                // is not a guest, leaves it enabled at this point.
                combobox.IsEnabled = true;

                if (!b || !SessionHandler.IsUserGuest)
                {
                    return;
                }

                // A null user type means there is no id to match, so no Loaded handler is
                // attached.
                var userType = SessionHandler.GetUserType();

                if (userType == null)
                {
                    return;
                }

                // The selection waits for Loaded and is then queued at Loaded priority rather than
                // run inline; if ItemsSource is still null when the queued work runs, the box is
                // left as it is.
                combobox.Loaded += (s, ev) =>
                {
                    combobox.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (combobox.ItemsSource != null)
                        {
                            if (userType is SalesAgent agent)
                            {
                                // Treats the item source as a dictionary keyed by id: an agent
                                // with Id 7 selects the pair whose key is 7.
                                combobox.SelectedItem = (combobox.ItemsSource as Dictionary<int, string>).FirstOrDefault(x => x.Key == agent.Id);
                            }
                            if (userType is Commercial commercial)
                            {
                                combobox.SelectedItem = (combobox.ItemsSource as Dictionary<int, string>).FirstOrDefault(x => x.Key == commercial.Id);
                            }
                            if (userType is Customer customer)
                            {
                                combobox.SelectedItem = (combobox.ItemsSource as Dictionary<int, string>).FirstOrDefault(x => x.Key == customer.Id);
                            }

                            // Once a selection is in place the box is disabled, so the guest
                            // cannot choose another entry.
                            if (combobox.SelectedItem != null)
                            {
                                combobox.IsEnabled = false;
                            }
                        }

                    }), System.Windows.Threading.DispatcherPriority.Loaded);
                };
            }
        }
        #endregion



        #region ShouldBlockIfUserIsGuest
        public static readonly DependencyProperty ShouldBlockIfUserIsGuestProperty = DependencyProperty.RegisterAttached(
            "ShouldBlockIfUserIsGuest", typeof(bool), typeof(ComboboxExtensions), new PropertyMetadata(false, OnShouldBlockIfUserIsGuestChanged));
        public static void SetShouldBlockIfUserIsGuest(DependencyObject element, bool value)
        {
            element.SetValue(ShouldBlockIfUserIsGuestProperty, value);
        }
        public static bool GetShouldBlockIfUserIsGuest(DependencyObject element)
        {
            return (bool)element.GetValue(ShouldBlockIfUserIsGuestProperty);
        }
        private static void OnShouldBlockIfUserIsGuestChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ComboBox combobox)
            {
                if (!(e.NewValue is bool b))
                {
                    return;
                }

                combobox.IsEnabled = true;

                if (!b || !SessionHandler.IsUserGuest)
                {
                    return;
                }

                var userType = SessionHandler.GetUserType();

                if(userType == null)
                {
                    return;
                }

                combobox.Loaded += (s, ev) =>
                {
                    combobox.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if(combobox.ItemsSource != null)
                        {
                            // No item is selected in this variant; each of the three guest types
                            // gets the same lock, and any other type leaves the box enabled.
                            if (userType is SalesAgent)
                            {
                                combobox.IsEditable = false;
                                combobox.IsEnabled = false;
                            }
                            if (userType is Commercial)
                            {
                                combobox.IsEditable = false;
                                combobox.IsEnabled = false;
                            }
                            if (userType is Customer)
                            {
                                combobox.IsEditable = false;
                                combobox.IsEnabled = false;
                            }
                        }

                    }), System.Windows.Threading.DispatcherPriority.Loaded);
                };
            }
        }
        #endregion
    }
}
