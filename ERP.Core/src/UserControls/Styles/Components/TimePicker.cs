using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MaterialDesignThemes.Wpf;
using System.Windows.Controls.Primitives;
using ERP.Domain.Components;
using ERP.Database;
using ERP.Database.Authentication;

namespace ERP.Core.UserControls.Styles.Components
{
    /// <summary>
    /// Attached behaviour for the MaterialDesign TimePicker: with CustomInsert set, four typed
    /// digits such as "0930" become the time 09:30.
    /// </summary>
    public class TimePicker : DependencyObject
    {
        /// <summary>
        /// The CustomInsert attached property.
        /// </summary>
        public static readonly DependencyProperty CustomInsert = DependencyProperty.RegisterAttached(
            "CustomInsert", typeof(bool), typeof(TimePicker), new PropertyMetadata(false, CustomInsertPropertyChanged));

        /// <summary>
        /// The typed input must match this exactly, so only a complete four-digit entry is parsed.
        /// </summary>
        private const string DigitsFormat = "HHmm";
        private const string DisplayFormat = "HH:mm";

        /// <summary>
        /// Set while the control rewrites its own text, so the TextChanged raised by that rewrite
        /// is ignored.
        /// </summary>
        private static readonly DependencyProperty IsUpdatingInternallyProperty =
           DependencyProperty.RegisterAttached("IsUpdatingInternally", typeof(bool), typeof(TimePicker), new PropertyMetadata(false));

        /// <summary>
        /// Handlers are attached only on a false-to-true change and removed only on true-to-false,
        /// so setting the same value twice never subscribes twice. Elements that are not
        /// MaterialDesign time pickers are left alone.
        /// </summary>
        private static void CustomInsertPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MaterialDesignThemes.Wpf.TimePicker timePicker)
            {
                bool oldValue = (bool)e.OldValue;
                bool newValue = (bool)e.NewValue;

                // Subscribe or unsubscribe based on the property value
                if (newValue && !oldValue)
                {
                    // TextChanged bubbles up from the template's inner TextBox, so the handler is
                    // added on the picker itself.
                    timePicker.AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(OnTimePickerTextChanged));
                    timePicker.Loaded += OnTimePickerLoaded;
                }
                else if (!newValue && oldValue)
                {
                    timePicker.RemoveHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(OnTimePickerTextChanged));
                    timePicker.Loaded -= OnTimePickerLoaded;
                }
            }
        }

        /// <summary>
        /// PART_TextBox exists only once the template is applied, which is why this waits for
        /// Loaded.
        /// </summary>
        private static void OnTimePickerLoaded(object sender, RoutedEventArgs e)
        {
            var timePicker = sender as MaterialDesignThemes.Wpf.TimePicker;

            if (timePicker.Template.FindName("PART_TextBox", timePicker) is System.Windows.Controls.TextBox textBox)
            {
                // Selecting everything on focus lets a new four-digit entry replace the old time
                // instead of appending to it.
                textBox.SetValue(TextBox.SelectAllModeProperty, SelectAllMode.OnEveryFocus);
            }
        }
        private static void OnTimePickerTextChanged(object sender, TextChangedEventArgs e)
        {

            var timePicker = sender as MaterialDesignThemes.Wpf.TimePicker;

            // Prevent recursive updates
            if ((bool?)timePicker.GetValue(IsUpdatingInternallyProperty) == true)
                return;

            // Cast the OriginalSource to a TextBox
            var textBox = e.OriginalSource as System.Windows.Controls.TextBox;
            if (textBox == null)
                return;

            // Get the current text from the TextBox
            var text = textBox.Text;

            // Handle empty text input
            if (string.IsNullOrEmpty(text))
            {
                // Clearing the text clears the selected time.
                timePicker.SelectedTime = null;
                return;
            }


            // Any other length, including partial input or the already formatted "09:30", is left
            // untouched. Invalid four-digit values such as "2460" fail to parse and are kept as
            // typed.
            if (text.Length == DigitsFormat.Length)
            {
                if (DateTime.TryParseExact(text, DigitsFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var time))
                {
                    ApplyTime(timePicker, textBox, time);
                }
            }

        }

        /// <summary>
        /// Applies the selected time to the TimePicker and updates the display.
        /// </summary>
        private static void ApplyTime(MaterialDesignThemes.Wpf.TimePicker timePicker, System.Windows.Controls.TextBox textBox, DateTime time)
        {
            // The flag is cleared in finally so that an exception cannot leave the picker ignoring
            // input for good.
            timePicker.SetValue(IsUpdatingInternallyProperty, true);
            try
            {
                timePicker.SelectedTime = time;

                // Format the time as HH:mm (11:11)
                timePicker.Text = timePicker.SelectedTime?.ToString(DisplayFormat) ?? string.Empty;
            }
            finally
            {
                timePicker.SetValue(IsUpdatingInternallyProperty, false);

                // Moves the caret past the colon that was inserted, so it ends at index 5 for
                // "09:30".
                textBox.CaretIndex = timePicker.Text.Length;
            }
        }

        /// <summary>
        /// Get the <see cref="CustomInsert"/> value for the supplied DependencyObject.
        /// </summary>
        /// <param name="object">The dependency object that the property should be extracted from.</param>
        /// <returns>True for custom insert disabled/enabled.</returns>
        [AttachedPropertyBrowsableForChildren(IncludeDescendants = false)]
        [AttachedPropertyBrowsableForType(typeof(MaterialDesignThemes.Wpf.TimePicker))]
        public static bool GetCustomInsert(DependencyObject @object)
        {
            return (bool)@object.GetValue(CustomInsert);
        }

        /// <summary>
        /// Sets the <see cref="CustomInsert"/> value for the supplied DependencyObject.
        /// </summary>
        /// <param name="object">The dependency object that the property should be applied to.</param>
        /// <param name="value">True for custom insert disabled/enabled.</param>
        public static void SetCustomInsert(DependencyObject @object, bool value)
        {
            @object.SetValue(CustomInsert, value);
        }
    }
}
