// Stand-in for MaterialDesignThemes containers (ColorZone, Card, PopupBox, TimePicker, grid columns), which NuGet does not serve here: plain WPF controls.
using System.Windows;
using System.Windows.Controls;

namespace MaterialDesignThemes.Wpf
{
    public class ColorZone : ContentControl
    {
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register(
            nameof(Mode), typeof(ColorZoneMode), typeof(ColorZone), new PropertyMetadata(ColorZoneMode.Standard));

        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(
            nameof(CornerRadius), typeof(CornerRadius), typeof(ColorZone), new PropertyMetadata(default(CornerRadius)));

        public ColorZoneMode Mode
        {
            get => (ColorZoneMode)GetValue(ModeProperty);
            set => SetValue(ModeProperty, value);
        }

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }
    }

    public class Card : ContentControl
    {
    }

    /// <summary>A button that opens its content in a popup.</summary>
    public class PopupBox : ContentControl
    {
    }

    /// <summary>A time entry box; its template holds a text box named PART_TextBox.</summary>
    public class TimePicker : Control
    {
        public static readonly DependencyProperty SelectedTimeProperty = DependencyProperty.Register(
            nameof(SelectedTime), typeof(System.DateTime?), typeof(TimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Text and SelectedTime are separate values here, so setting one leaves the other as it
        /// was. The MaterialDesignThemes TimePicker keeps its text in step with the selected time.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(TimePicker), new PropertyMetadata(string.Empty));

        public System.DateTime? SelectedTime
        {
            get => (System.DateTime?)GetValue(SelectedTimeProperty);
            set => SetValue(SelectedTimeProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
    }

    public class DataGridTextColumn : System.Windows.Controls.DataGridTextColumn
    {
    }

    public class DataGridComboBoxColumn : System.Windows.Controls.DataGridComboBoxColumn
    {
    }
}
