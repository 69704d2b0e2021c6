using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Styles.Components
{
    /// <summary>
    /// A field whose value is picked from a search list; the views bind the chosen record's id to
    /// SelectedValue, which the field shows.
    /// </summary>
    public class BaseSearchList : UserControl
    {
        public static readonly DependencyProperty SelectedValueProperty = DependencyProperty.Register(
            nameof(SelectedValue), typeof(object), typeof(BaseSearchList),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedValueChanged));

        private readonly System.Windows.Controls.TextBox _valueTextBox = new System.Windows.Controls.TextBox { IsReadOnly = true };

        public BaseSearchList()
        {
            Content = _valueTextBox;
        }

        public object SelectedValue
        {
            get => GetValue(SelectedValueProperty);
            set => SetValue(SelectedValueProperty, value);
        }

        private static void OnSelectedValueChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            ((BaseSearchList)dependencyObject)._valueTextBox.Text = e.NewValue?.ToString() ?? string.Empty;
        }
    }
}
