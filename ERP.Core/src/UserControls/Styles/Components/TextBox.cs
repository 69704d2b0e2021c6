/*
 * Attached behaviours for the standard WPF TextBox, covering select-on-focus and fixed-decimal
 * numeric editing. SelectAllMode hooks keyboard focus and mouse down so focusing a box selects or
 * clears its text. CustomStringFormat and DefaultValue hook Loaded, TextChanged and
 * PreviewKeyDown. Together these keep the text reformatted with a numeric .NET format and
 * truncated to that format's decimals, treating the decimal part as fixed-width digit slots. On
 * load, the bound property's type is found by reflection and stored in a private attached
 * property. TextChanged later reads that type to force a zero-decimal format on integer-mapped
 * properties.
 */
using Infralution.Localization.Wpf;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ERP.Core.UserControls.Styles.Components
{
    public class TextBox : DependencyObject
    {
        #region Dependency Property
        /// <summary>
        /// Nullable so that null means the behaviour is off; the callback subscribes or
        /// unsubscribes the focus and mouse handlers accordingly.
        /// </summary>
        public static readonly DependencyProperty SelectAllModeProperty =
            DependencyProperty.RegisterAttached(
                "SelectAllMode",
                typeof(SelectAllMode?),
                typeof(TextBox),
                new PropertyMetadata(SelectAllModePropertyChanged));

        /// <summary>
        /// Registered under the name "CustomStringFormat" although the field is
        /// StringFormatProperty; the accessors are GetCustomStringFormat and SetCustomStringFormat.
        /// </summary>
        public static readonly DependencyProperty StringFormatProperty =
            DependencyProperty.RegisterAttached(
            "CustomStringFormat",
            typeof(CustomStringFormat?),
            typeof(TextBox),
            new PropertyMetadata(StringFormatPropertyChanged)
            );

        /// <summary>
        /// Shares the format callback, so setting only a default value also attaches the formatting
        /// handlers, which then use the N2 fallback format.
        /// </summary>
        public static readonly DependencyProperty DefaultValueProperty =
            DependencyProperty.RegisterAttached(
            "DefaultValue",
            typeof(int?),
            typeof(TextBox),
            new PropertyMetadata(StringFormatPropertyChanged)
            );
        #endregion

        #region Property Changed Callback
        private static void SelectAllModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is System.Windows.Controls.TextBox)
            {
                var textBox = d as System.Windows.Controls.TextBox;

                if (e.NewValue != null)
                {
                    textBox.GotKeyboardFocus += OnKeyboardFocusSelectText;
                    textBox.PreviewMouseLeftButtonDown += OnMouseLeftButtonDown;
                }
                else
                {
                    textBox.GotKeyboardFocus -= OnKeyboardFocusSelectText;
                    textBox.PreviewMouseLeftButtonDown -= OnMouseLeftButtonDown;
                }
            }
        }
        /// <summary>
        /// When a click lands on an unfocused text box, it is focused and the event is marked
        /// handled. This stops the default click from moving the caret and undoing the selection
        /// the focus handler just made.
        /// </summary>
        private static void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var textBox = GetParentFromVisualTree(e.OriginalSource);
            if (textBox == null)
            {
                return;
            }

            if (!((System.Windows.Controls.TextBox)textBox).IsKeyboardFocusWithin)
            {
                ((System.Windows.Controls.TextBox)textBox).Focus();
                e.Handled = true;
            }
        }
        /// <summary>
        /// Walks up the visual tree until a TextBox or the root is reached. It returns null when
        /// the source is not a UIElement or has no TextBox ancestor.
        /// </summary>
        private static DependencyObject GetParentFromVisualTree(object source)
        {
            DependencyObject parent = source as UIElement;

            while (parent != null && !(parent is System.Windows.Controls.TextBox))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            return parent;
        }
        /// <summary>
        /// Never clears the selection and any other mode selects everything. The two OnFirstFocus
        /// modes then rewrite themselves, so later focus gets different behaviour.
        /// </summary>
        private static void OnKeyboardFocusSelectText(object sender, KeyboardFocusChangedEventArgs e)
        {
            var textBox = e.OriginalSource as System.Windows.Controls.TextBox;
            if (textBox == null)
            {
                return;
            }

            var mode = GetSelectAllMode(textBox);

            if (mode == SelectAllMode.Never)
            {
                textBox.SelectionStart = 0;
                textBox.SelectionLength = 0;
            }
            else
            {
                textBox.SelectAll();
            }

            if (mode == SelectAllMode.OnFirstFocusThenNever)
            {
                SetSelectAllMode(textBox, SelectAllMode.Never);
            }
            else if (mode == SelectAllMode.OnFirstFocusThenLeaveOff)
            {
                // Setting null re-enters SelectAllModePropertyChanged, which detaches both
                // handlers, so later focus leaves the selection alone.
                SetSelectAllMode(textBox, null);
            }
        }

        [AttachedPropertyBrowsableForChildren(IncludeDescendants = false)]
        [AttachedPropertyBrowsableForType(typeof(System.Windows.Controls.TextBox))]
        public static SelectAllMode? GetSelectAllMode(DependencyObject @object)
        {
            return (SelectAllMode?)@object.GetValue(SelectAllModeProperty);
        }

        public static void SetSelectAllMode(DependencyObject @object, SelectAllMode? value)
        {
            @object.SetValue(SelectAllModeProperty, value);
        }

        /// <summary>
        /// A single static value shared by every text box; the per-box result is kept in
        /// BoundTypeNameProperty.
        /// </summary>
        private static string _typeName { get; set; }
        private static readonly DependencyProperty BoundTypeNameProperty =
            DependencyProperty.RegisterAttached("BoundTypeName", typeof(string), typeof(TextBox));
        /// <summary>
        /// A non-null value attaches the three formatting handlers and reformats the current text
        /// right away. For example, "1234.5" with N2 becomes "{0:N2}" formatted, giving "1,234.50"
        /// in a culture using comma grouping.
        /// </summary>
        private static void StringFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is System.Windows.Controls.TextBox)
            {
                var textBox = d as System.Windows.Controls.TextBox;

                if (e.NewValue != null)
                {
                    textBox.Loaded += OnTextBoxLoaded;
                    textBox.TextChanged += OnTextBoxTextChanged;
                    textBox.PreviewKeyDown += OnTextBoxPreviewKeyDown;

                    if (decimal.TryParse(textBox.Text, out decimal value))
                    {
                        CustomStringFormat? val = GetCustomStringFormat(textBox);
                        textBox.Text = String.Format("{0:" + val + "}", value);
                    }
                }
            }
        }


        static int _chiamate = 0;
        /// <summary>
        /// Fills an empty box with the default value, then resolves the bound property's type. Any
        /// exception during this is swallowed, leaving BoundTypeName unset.
        /// </summary>
        private static void OnTextBoxLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var textBox = GetParentFromVisualTree(e.OriginalSource);

                if (textBox == null)
                {
                    return;
                }
              

                if (((System.Windows.Controls.TextBox)textBox).Text == "")
                {
                    if (GetDefaultValue((System.Windows.Controls.TextBox)textBox).HasValue)
                    {
                        ((System.Windows.Controls.TextBox)textBox).Text = (GetDefaultValue((System.Windows.Controls.TextBox)textBox).ToString());
                    }
                }

                System.Windows.Data.Binding textBobox = System.Windows.Data.BindingOperations.GetBinding(((System.Windows.Controls.TextBox)textBox), System.Windows.Controls.TextBox.TextProperty);

                if (textBobox != null)
                {
                    // For a path like "Order.Quantity", the loop reads DataContext.Order and the
                    // type is then taken from its Quantity property. Segments not found on the
                    // current object are skipped, leaving the object unchanged.
                    string[] paths = textBobox.Path.Path.Split('.');
                    string property = paths.Last();

                    if (((System.Windows.Controls.TextBox)textBox).DataContext != null)
                    {
                        var bindedObj = ((System.Windows.Controls.TextBox)textBox).DataContext;
                        foreach (string item in paths.Take(paths.Count() - 1))
                        {
                            if (bindedObj != null && bindedObj.GetType().GetProperty(item) != null)
                            {
                                bindedObj = bindedObj.GetType().GetProperty(item).GetValue(bindedObj);
                            }
                        }
                        if (bindedObj != null)
                        {
                            var propInfo = bindedObj.GetType().GetProperties().Where(x => x.Name == property).FirstOrDefault();
                            if (propInfo != null)
                            {
                                _typeName = propInfo.PropertyType.Name;
                                // A nullable property reports its type name as "Nullable`1", so
                                // the underlying type name, such as "Int32", is stored instead.
                                if (_typeName.Contains("Nullable"))
                                {
                                    _typeName = Nullable.GetUnderlyingType(propInfo.GetMethod.ReturnType).Name;
                                }
                                textBox.SetValue(BoundTypeNameProperty, _typeName);
                            }
                        }

                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Recurses through the logical Parent, not the visual tree, and returns the nearest
        /// ancestor of type T, or null when the chain ends first.
        /// </summary>
        public static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parentObject = (child as FrameworkElement).Parent;
            if (parentObject == null) return null;
            T parent = parentObject as T;
            if (parent != null)
                return parent;
            else
                return FindParent<T>(parentObject);
        }
        private static void OnTextBoxLostFocus(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Refills an empty box from DefaultValue, narrows the format for integer-typed bindings,
        /// then reparses and reformats the text while keeping the caret in place.
        /// </summary>
        private static void OnTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = GetParentFromVisualTree(e.OriginalSource);
            if (textBox == null)
            {
                return;
            }
            if (((System.Windows.Controls.TextBox)textBox).Text == "")
            {
                if (GetDefaultValue((System.Windows.Controls.TextBox)textBox).HasValue)
                {
                    ((System.Windows.Controls.TextBox)textBox).Text = GetDefaultValue((System.Windows.Controls.TextBox)textBox).ToString();
                }
            }


            // When the stored type name maps to the same framework type as SqlDbType.Int, the
            // format keeps its letter class but drops decimals: N formats become N0 and all others
            // become F0.
            if (!string.IsNullOrEmpty((string)textBox.GetValue(BoundTypeNameProperty)) && ERP.Database.TypesMapping.GetFrameworkType((string)textBox.GetValue(BoundTypeNameProperty)) == ERP.Database.TypesMapping.Map[System.Data.SqlDbType.Int])
            {
                CustomStringFormat? a = GetCustomStringFormat((System.Windows.Controls.TextBox)textBox);
                char[] val = a.ToString().ToCharArray();
                if (val[0] == 'N')
                {
                    SetCustomStringFormat(textBox, CustomStringFormat.N0);
                }
                else
                {
                    SetCustomStringFormat(textBox, CustomStringFormat.F0);
                }
            }
            // Fine Check


            if (((System.Windows.Controls.TextBox)textBox).Text == "")
            {
                return;
            }

            // The caret is saved before the text is replaced so it can be put back afterward.
            int textBoxCaretIndex = ((System.Windows.Controls.TextBox)textBox).CaretIndex;
            CustomStringFormat? formatVal = GetCustomStringFormat((System.Windows.Controls.TextBox)textBox);
            try
            {
                // Precision comes from the format name by replacing its letter with '0' and
                // parsing the result: "N2" becomes "02", giving 2, and "F0" becomes "00", giving
                // 0.
                int decimalPrecision = int.Parse(formatVal.ToString().Replace(formatVal.ToString()[0], '0').ToString());

                // This index is just before the decimal separator. For example, "1,234.50" has
                // length 8 and precision 2, so the index is 5.
                if (textBoxCaretIndex == ((System.Windows.Controls.TextBox)textBox).Text.Count() - (decimalPrecision + 1))
                {
                    decimal value = decimal.Parse(((System.Windows.Controls.TextBox)textBox).Text);

                    // Truncates rather than rounds: with precision 2, 1.239 becomes 123.9, then
                    // 123, then 1.23.
                    long power = (long)Math.Pow(10, decimalPrecision);
                    value = Math.Truncate(value * power) / power;

                    ((System.Windows.Controls.TextBox)textBox).Text = String.Format("{0:" + formatVal + "}", value);

                    ((System.Windows.Controls.TextBox)textBox).CaretIndex = ((System.Windows.Controls.TextBox)textBox).Text.Count() - (decimalPrecision + 1);

                }
                else
                {
                    // Percent signs are removed before parsing.
                    decimal value = decimal.Parse(((System.Windows.Controls.TextBox)textBox).Text.Replace("%", ""));
                    if (formatVal != CustomStringFormat.N0 || formatVal != CustomStringFormat.F0)
                    {
                        long power = (long)Math.Pow(10, decimalPrecision);
                        value = Math.Truncate(value * power) / power;
                    }

                    // If reformatting adds exactly one character, the caret shifts right by one;
                    // otherwise it keeps its old index. For example, typing 9 at the start of
                    // "999.00" gives "9999.00" with the caret at 1, which is reformatted to
                    // "9,999.00" with the caret at 2.
                    int pre_length = ((System.Windows.Controls.TextBox)textBox).Text.Length;
                    ((System.Windows.Controls.TextBox)textBox).Text = String.Format("{0:" + formatVal + "}", value);
                    int post_length = ((System.Windows.Controls.TextBox)textBox).Text.Length;

                    if (post_length - pre_length == 1)
                    {
                        ((System.Windows.Controls.TextBox)textBox).CaretIndex = ((textBoxCaretIndex) + (post_length - pre_length));
                    }
                    else
                    {
                        ((System.Windows.Controls.TextBox)textBox).CaretIndex = textBoxCaretIndex;
                    }
                }
            }
            catch (Exception ex)
            {

            }




        }

        /// <summary>
        /// Guards the decimal part of the text. Separator keys jump to the decimals, Back and
        /// Delete cannot remove the separator, and digits removed inside the decimals are replaced
        /// with '0'.
        /// </summary>
        private static void OnTextBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            var textBox = GetParentFromVisualTree(e.OriginalSource);
            if (textBox == null)
            {
                return;
            }

            CustomStringFormat? formatVal = GetCustomStringFormat((System.Windows.Controls.TextBox)textBox);
            int decimalPrecision = int.Parse(formatVal.ToString().Replace(formatVal.ToString()[0], '0').ToString());


            // Key.Decimal is the numeric keypad separator. All three keys are swallowed, so the
            // separator is never typed directly.
            if (e.Key == Key.OemComma || e.Key == Key.OemPeriod || e.Key == Key.Decimal)
            {
                if (GetCustomStringFormat((System.Windows.Controls.TextBox)textBox) == CustomStringFormat.F0 || GetCustomStringFormat((System.Windows.Controls.TextBox)textBox) == CustomStringFormat.N0)
                {
                    e.Handled = true;
                }
                else
                {
                    if (((System.Windows.Controls.TextBox)textBox).Text.Length > 1)
                    {
                        // The text is cut at the UI culture's decimal separator. Setting Text runs
                        // TextChanged synchronously, which re-appends the decimals, so the caret
                        // ends just past the separator.
                        string[] split = ((System.Windows.Controls.TextBox)textBox).Text.Split(CultureManager.UICulture.NumberFormat.NumberDecimalSeparator[0]);
                        if (split.Count() > 0)
                        {
                            ((System.Windows.Controls.TextBox)textBox).Text = split[0];
                            ((System.Windows.Controls.TextBox)textBox).CaretIndex = ((System.Windows.Controls.TextBox)textBox).Text.Length - decimalPrecision;
                        }
                    }
                    e.Handled = true;
                }
            }

            // Delete just before the separator or Back just after it is swallowed in decimal
            // formats, so the separator cannot be removed.
            if ((e.Key == Key.Delete && ((System.Windows.Controls.TextBox)textBox).CaretIndex == ((System.Windows.Controls.TextBox)textBox).Text.Length - (decimalPrecision + 1))
               || (e.Key == Key.Back && ((System.Windows.Controls.TextBox)textBox).CaretIndex == ((System.Windows.Controls.TextBox)textBox).Text.Length - decimalPrecision))
            {
                if (GetCustomStringFormat((System.Windows.Controls.TextBox)textBox) != CustomStringFormat.F0 && GetCustomStringFormat((System.Windows.Controls.TextBox)textBox) != CustomStringFormat.N0)
                {
                    e.Handled = true;
                }
            }


            // cancello parte decimale
            bool changedDefaultValue = false;
            // Back inside the decimals replaces the digit left of the caret with '0' and moves the
            // caret left. For example, "1.25" with the caret at 4 becomes "1.20" with the caret at
            // 3.
            if (e.Key == Key.Back && ((System.Windows.Controls.TextBox)textBox).CaretIndex > ((System.Windows.Controls.TextBox)textBox).Text.Length - decimalPrecision)
            {
                if (GetCustomStringFormat((System.Windows.Controls.TextBox)textBox) != CustomStringFormat.F0 && GetCustomStringFormat((System.Windows.Controls.TextBox)textBox) != CustomStringFormat.N0)
                {
                    if (((System.Windows.Controls.TextBox)textBox).Text.Length - 1 >= 0 && !changedDefaultValue)
                    {
                        var caretTemp = ((System.Windows.Controls.TextBox)textBox).CaretIndex;
                        var stringBuilder = new StringBuilder(((System.Windows.Controls.TextBox)textBox).Text);
                        stringBuilder[(((System.Windows.Controls.TextBox)textBox).CaretIndex > 0) ? (((System.Windows.Controls.TextBox)textBox).CaretIndex - 1) : 0] = '0';
                        ((System.Windows.Controls.TextBox)textBox).Text = stringBuilder.ToString();
                        ((System.Windows.Controls.TextBox)textBox).CaretIndex = (caretTemp > 0) ? (caretTemp - 1) : 0;
                        changedDefaultValue = true;
                    }
                    e.Handled = true;
                }
            }

            // Delete inside the decimals, but not at the end, replaces the digit at the caret with
            // '0' and moves the caret right. For example, "1.25" with the caret at 2 becomes
            // "1.05" with the caret at 3.
            if (e.Key == Key.Delete && ((System.Windows.Controls.TextBox)textBox).CaretIndex >= ((System.Windows.Controls.TextBox)textBox).Text.Length - decimalPrecision && ((System.Windows.Controls.TextBox)textBox).CaretIndex != ((System.Windows.Controls.TextBox)textBox).Text.Length && !changedDefaultValue)
            {
                if (GetCustomStringFormat((System.Windows.Controls.TextBox)textBox) != CustomStringFormat.F0 && GetCustomStringFormat((System.Windows.Controls.TextBox)textBox) != CustomStringFormat.N0)
                {
                    var caretTemp = ((System.Windows.Controls.TextBox)textBox).CaretIndex;
                    var stringBuilder = new StringBuilder(((System.Windows.Controls.TextBox)textBox).Text);
                    stringBuilder[(((System.Windows.Controls.TextBox)textBox).CaretIndex)] = '0';
                    ((System.Windows.Controls.TextBox)textBox).Text = stringBuilder.ToString();
                    ((System.Windows.Controls.TextBox)textBox).CaretIndex = caretTemp + 1;
                    e.Handled = true;
                }
            }
        }

        [AttachedPropertyBrowsableForChildren(IncludeDescendants = false)]
        [AttachedPropertyBrowsableForType(typeof(System.Windows.Controls.TextBox))]
        public static CustomStringFormat? GetCustomStringFormat(DependencyObject @object)
        {
            // An unset or null format reads as N2, so boxes with only a DefaultValue format to two
            // decimals.
            if (@object.GetValue(StringFormatProperty) == null)
            {
                return CustomStringFormat.N2;
            }

            return (CustomStringFormat?)@object.GetValue(StringFormatProperty);
        }

        public static void SetCustomStringFormat(DependencyObject @object, CustomStringFormat? value)
        {
            @object.SetValue(StringFormatProperty, value);
        }

        /// <summary>
        /// Returns null when no default is set; the handlers then leave empty text unchanged.
        /// </summary>
        public static int? GetDefaultValue(DependencyObject @object)
        {
            if (@object.GetValue(DefaultValueProperty) == null)
            {
                return null;
            }
            return ((int)@object.GetValue(DefaultValueProperty));
        }


        public static void SetDefaultValue(DependencyObject @object, int? value)
        {
            @object.SetValue(DefaultValueProperty, value);
        }
        #endregion
    }



}
