/*
 * Base for selector controls whose markup holds a combo box named TargetComboBox. Each change of
 * SelectedValueBindingPath runs a callback that rebinds that combo's SelectedValue two-way to the
 * new path. An empty path falls back to GetDefaultBindingPath, either a subclass override or the
 * shared per-type table. The Loaded handler supplies that default once when the markup set no
 * path.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace ERP.Core.UserControls.Selectors
{
    /// <summary>
    /// Hist:
    /// 2024-05-20 - Added DefaultBindingPaths
    /// </summary>
    public partial class BaseSelector : UserControl
    {
        #region Lifecycle

        public BaseSelector()
        {
            // Defaults wait until load, after the markup has had its chance to set a path.
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // If the markup never set the path, the change callback has not run yet, and setting
            // it here runs it. A default of null leaves the value unchanged, so nothing is bound.
            if (string.IsNullOrEmpty(SelectedValueBindingPath))
                SelectedValueBindingPath = GetDefaultBindingPath();

            Console.WriteLine($"BaseSelector {GetType().FullName}: user control loaded with SelectedValueBindingPath='{SelectedValueBindingPath}'");

            // Unsubscribing makes this run only once, although Loaded fires again each time the
            // control rejoins the visual tree.
            Loaded -= OnLoaded;
        }
        #endregion

        #region Binding

        public string SelectedValueBindingPath
        {
            get { return (string)GetValue(SelectedValueBindingPathProperty); }
            set { SetValue(SelectedValueBindingPathProperty, value); }
        }
        
        public static readonly DependencyProperty SelectedValueBindingPathProperty =
            DependencyProperty.Register(
                name: nameof(SelectedValueBindingPath),
                propertyType: typeof(string),
                ownerType: typeof(BaseSelector),
                typeMetadata: new FrameworkPropertyMetadata(OnSelectedValueBindingPathChanged));

        static void OnSelectedValueBindingPathChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = (BaseSelector)d;
            var senderType = sender.GetType().FullName;

            var oldPath = (string)e.OldValue;
            var newPath = (string)e.NewValue;

            // For example, on a ScoreTypes selector already bound to Model.Entity.ScoreTypeId,
            // setting the path to empty maps back to that default, which equals the old path, so
            // the binding stays as it is.
            if (string.IsNullOrEmpty(newPath))
            {
                newPath = sender.GetDefaultBindingPath();
                Console.WriteLine($"BaseSelector {senderType}: use default binding path '{newPath}'");
            }

            if (oldPath != newPath)
            {
                if (!string.IsNullOrEmpty(oldPath))
                {
                    Console.WriteLine($"BaseSelector {senderType}: clear binding '{oldPath}'");
                    BindingOperations.ClearBinding(sender.FindName("TargetComboBox") as DependencyObject, Selector.SelectedValueProperty);
                }

                if (!string.IsNullOrEmpty(newPath))
                {
                    Console.WriteLine($"BaseSelector {senderType}: set binding '{newPath}'");
                    // PropertyChanged writes each selection to the source at once; the path
                    // resolves against the combo's data context.
                    var newBinding = new Binding
                    {
                        Path = new PropertyPath(newPath),
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                    };

                    BindingOperations.SetBinding(sender.FindName("TargetComboBox") as DependencyObject, Selector.SelectedValueProperty, newBinding);
                }
            }
        }

        /// <summary>
        /// Static and shared by every selector, keyed by full type name such as
        /// ERP.Core.UserControls.ScoreTypes.Selector.
        /// </summary>
        public static Dictionary<string, string> DefaultBindingPaths = new Dictionary<string, string>();

        /// <summary>
        /// The path the selection binds to when the markup gives none: the one registered for the
        /// selector's type in DefaultBindingPaths, else none.
        /// </summary>
        public virtual string GetDefaultBindingPath() =>
            DefaultBindingPaths.TryGetValue(GetType().FullName, out var path) ? path : null;


        #endregion
    } // class
} // namespace
