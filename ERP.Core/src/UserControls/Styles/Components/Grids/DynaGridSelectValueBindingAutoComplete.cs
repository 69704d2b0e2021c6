using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Styles.Components.Grids
{
    /// <summary>
    /// An editable combo box whose chosen item is bound through Select, for the mass modifiers of the
    /// selectable lists.
    /// </summary>
    public class DynaGridSelectValueBindingAutoComplete : ComboBox
    {
        public static readonly DependencyProperty SelectProperty =
            DependencyProperty.Register(nameof(Select), typeof(object), typeof(DynaGridSelectValueBindingAutoComplete),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ComboBox)d).SelectedItem = e.NewValue));

        public object Select
        {
            get { return GetValue(SelectProperty); }
            set { SetValue(SelectProperty, value); }
        }

        public DynaGridSelectValueBindingAutoComplete()
        {
            IsEditable = true;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            Select = SelectedItem;
        }
    }

    /// <summary>
    /// A search entry of DynaGridSelectValueBindingAutoComplete: the text searched for.
    /// </summary>
    public class DynaGridSelectValueBindingSearchViewModel
    {
        public string SearchText { get; set; }
    }

    /// <summary>
    /// Shows a DynaGridSelectValueBindingSearchViewModel: a box for its search text.
    /// </summary>
    public class DynaGridSelectValueBindingSearch : UserControl
    {
        public DynaGridSelectValueBindingSearch()
        {
            var textBox = new System.Windows.Controls.TextBox();
            textBox.SetBinding(System.Windows.Controls.TextBox.TextProperty, nameof(DynaGridSelectValueBindingSearchViewModel.SearchText));
            Content = textBox;
        }
    }
}
