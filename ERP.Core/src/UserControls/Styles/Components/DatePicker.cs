/*
 * Adds an attached boolean property that, when turned on for a WPF DatePicker, lets the user type
 * a date as bare digits and turns those digits into a selected date. Turning the property on
 * subscribes the picker to text changes and to Loaded. On load, the picker's language is set from
 * the localization culture manager, and its inner text box is made to select all its text on each
 * focus. Each text change tries to parse the digits in the culture's day/month/year order, first
 * with a four-digit year and then with a two-digit year. On a match, the date is written back with
 * the culture's separator, and a private attached flag mutes the handler during that write.
 */
namespace ERP.Core.UserControls.Styles.Components
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Markup;
    using Infralution.Localization.Wpf;

    public class DatePicker : DependencyObject
    {
        /// <summary>
        /// Defaults to false; every change of value goes through CustomInsertPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty CustomInsert =
            DependencyProperty.RegisterAttached("CustomInsert", typeof(bool), typeof(DatePicker), new PropertyMetadata(false, new PropertyChangedCallback(CustomInsertPropertyChanged)));

        /// <summary>
        /// Re-entrancy guard kept per picker; ApplyDate raises it while it rewrites Text, so the
        /// TextChanged event that write causes is ignored.
        /// </summary>
        private static readonly DependencyProperty IsUpdatingInternallyProperty =
            DependencyProperty.RegisterAttached("IsUpdatingInternally", typeof(bool), typeof(DatePicker), new PropertyMetadata(false));

        private static void CustomInsertPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Objects other than a DatePicker keep the value but get no handlers.
            if (!(d is System.Windows.Controls.DatePicker datePicker))
            {
                return;
            }

            var oldValue = (bool)e.OldValue;
            var newValue = (bool)e.NewValue;

            // Subscribes only on a false-to-true change and unsubscribes only on true-to-false, so
            // handlers are never added twice by the same transition.
            if (newValue && !oldValue)
            {
                // TextChanged bubbles up from the template's text box, so a handler on the picker
                // catches it and e.OriginalSource later yields that text box.
                datePicker.AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(OnDatePickerTextChanged));
                datePicker.Loaded += new RoutedEventHandler(OnDatePickerLoaded);
            }
            else if (!newValue && oldValue)
            {
                datePicker.RemoveHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(OnDatePickerTextChanged));
                datePicker.Loaded -= new RoutedEventHandler(OnDatePickerLoaded);
            }
        }

        private static void OnDatePickerLoaded(object sender, RoutedEventArgs e)
        {
            var datePicker = sender as System.Windows.Controls.DatePicker;
            datePicker.Language = XmlLanguage.GetLanguage(CultureManager.UICulture.IetfLanguageTag);

            // If the template has no PART_TextBox of this type, the select-all behaviour is simply
            // skipped.
            if (datePicker.Template.FindName("PART_TextBox", datePicker) is DatePickerTextBox textBox)
            {
                // Selecting all on every focus makes new digits replace the shown date instead of
                // being appended to it.
                textBox.SetValue(TextBox.SelectAllModeProperty, SelectAllMode.OnEveryFocus);
            }
        }

        private static void OnDatePickerTextChanged(object sender, TextChangedEventArgs e)
        {
            var datePicker = sender as System.Windows.Controls.DatePicker;

            // Set only inside ApplyDate, so this skips the echo of its own Text write.
            if (datePicker.GetValue(IsUpdatingInternallyProperty) is bool isUpdating && isUpdating)
            {
                return;
            }

            if (!(e.OriginalSource is System.Windows.Controls.TextBox textBox))
            {
                return;
            }

            var text = textBox.Text;

            // Emptying the box clears the selection as well.
            if (string.IsNullOrEmpty(text))
            {
                datePicker.SelectedDate = null;
                return;
            }

            var culture = GetEffectiveCulture();

            // Kulttuurin mukaan: järjestys ja erotin (esim. p.k.vvvv tai MM/dd/yyyy)
            var order = GetDatePartOrder(culture);
            var separator = GetDateSeparator(culture);

            // Kokeile 4-numeroisella vuodella ja sitten 2-numeroisella (esim. 011225 → 2025)
            foreach (var fourDigitYear in new[] { true, false })
            {
                // With order "dMy" this yields "ddMMyyyy" (8 characters) on the first pass and
                // "ddMMyy" (6 characters) on the second.
                var digitsFormat = BuildDigitsFormat(order, fourDigitYear);

                // Length decides which pass can match: "01122025" fits the four-digit format, and
                // "011225" fits the two-digit one. Text containing separators, such as
                // "01.12.2025", fits neither, and this handler changes nothing.
                if (text.Length != digitsFormat.Length)
                {
                    continue;
                }

                // The parse uses the invariant culture because the format has no separators or
                // names, only digits.
                if (DateTime.TryParseExact(text, digitsFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var dateTime))
                {
                    // The shown year always has four digits, even when two were typed.
                    var displayFormat = BuildDisplayFormat(order, separator);
                    ApplyDate(datePicker, textBox, dateTime, displayFormat);

                    return;
                }
            }
        }

        private static void ApplyDate(System.Windows.Controls.DatePicker datePicker, System.Windows.Controls.TextBox textBox, DateTime dateTime, string displayFormat)
        {
            datePicker.SetValue(IsUpdatingInternallyProperty, true);

            try
            {
                // A date inside any blackout range (both ends inclusive) clears both text and
                // selection instead of being accepted.
                if (datePicker.BlackoutDates.Any(x => x.Start <= dateTime && x.End >= dateTime))
                {
                    datePicker.Text = string.Empty;
                    datePicker.SelectedDate = null;
                    return;
                }

                datePicker.SelectedDate = dateTime;
                // Example: "011225" with order "dMy" and separator "." becomes "01.12.2025".
                datePicker.Text = datePicker.SelectedDate?.ToString(displayFormat, CultureInfo.InvariantCulture) ?? string.Empty;
            }
            finally
            {
                // The finally block lowers the flag on the blackout return too; the caret is then
                // moved to the end of the new text.
                datePicker.SetValue(IsUpdatingInternallyProperty, false);
                textBox.CaretIndex = datePicker.Text.Length;
            }
        }

        /// <summary>
        /// Palauttaa kulttuurin mukaisen järjestyksen: d, M, y (esim. "dMy", "Mdy", "yMd").
        /// </summary>
        private static string GetDatePartOrder(CultureInfo culture)
        {
            // Example: "d.M.yyyy" gives indices 0, 2, 4 and so "dMy"; "M/d/yyyy" gives "Mdy".
            // IndexOf finds only the first occurrence of each letter.
            var pattern = culture.DateTimeFormat.ShortDatePattern;
            var dayIndex = pattern.IndexOf('d');
            var monthIndex = pattern.IndexOf('M');
            var yearIndex = pattern.IndexOf('y');

            // A pattern missing any of the three letters falls back to day-month-year.
            if (dayIndex < 0 || monthIndex < 0 || yearIndex < 0)
            {
                return "dMy";
            }

            return new string(new[] { ('d', dayIndex), ('M', monthIndex), ('y', yearIndex) }
                .OrderBy(t => t.Item2)
                .Select(t => t.Item1)
                .ToArray());
        }

        private static string GetDateSeparator(CultureInfo culture)
        {
            var separator = culture.DateTimeFormat.DateSeparator;
            // An empty or null separator falls back to "/".
            return string.IsNullOrEmpty(separator) ? "/" : separator;
        }

        /// <summary>
        /// Rakentaa syötteen parsintaformaatin käyttäjän syöttämille numeroille (esim. "ddMMyyyy", "MMddyyyy").
        /// </summary>
        private static string BuildDigitsFormat(string order, bool fourDigitYear)
        {
            var sb = new StringBuilder();

            foreach (var part in order)
            {
                // order only ever holds d, M or y, so the empty fallback adds nothing.
                sb.Append(part switch
                {
                    'd' => "dd",
                    'M' => "MM",
                    'y' => fourDigitYear ? "yyyy" : "yy",
                    _ => string.Empty
                });
            }

            return sb.ToString();
        }

        /// <summary>
        /// Rakentaa näytettävän formaatin TextBoxiin (esim. "dd.MM.yyyy", "MM/dd/yyyy").
        /// </summary>
        private static string BuildDisplayFormat(string order, string separator)
        {
            var parts = order.Select(c => c switch
            {
                'd' => "dd",
                'M' => "MM",
                'y' => "yyyy",
                _ => string.Empty
            });

            // Example: order "Mdy" with "/" gives "MM/dd/yyyy".
            return string.Join(separator, parts);
        }

        /// <summary>
        /// Palauttaa käyttöliittymän kulttuurin; jos null, käytetään nykyistä kulttuuria.
        /// </summary>
        private static CultureInfo GetEffectiveCulture()
        {
            // Used for parsing order and separator; falls back when the manager's UI culture is
            // null.
            return CultureManager.UICulture ?? CultureInfo.CurrentCulture;
        }

        /// <summary>
        /// XAML accessor; it is listed in designers only for DatePicker elements themselves.
        /// </summary>
        [AttachedPropertyBrowsableForChildren(IncludeDescendants = false)]
        [AttachedPropertyBrowsableForType(typeof(System.Windows.Controls.DatePicker))]
        public static bool GetCustomInsert(DependencyObject @object)
        {
            return (bool)@object.GetValue(CustomInsert);
        }

        /// <summary>
        /// Setting a different value runs CustomInsertPropertyChanged, which attaches or detaches
        /// the handlers.
        /// </summary>
        public static void SetCustomInsert(DependencyObject @object, bool value)
        {
            @object.SetValue(CustomInsert, value);
        }
    }
}
