/*
 * Shows one outbound document as a single line of text from the DataContext: its DocumentNumber,
 * two spaces, then its DocumentDate. IsReadOnly is a bindable flag that the host can set on the
 * control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions
{
    /// <summary>
    /// One outbound document in the details of the outbound documents list: its number
    /// and date.
    /// </summary>
    public class DynaOuboundProductTransaction : UserControl
    {
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(DynaOuboundProductTransaction));

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public DynaOuboundProductTransaction()
        {
            var text = new TextBlock();
            // The "d" format writes the date in the current culture's short date pattern, with no
            // time part.
            var binding = new MultiBinding { StringFormat = "{0}  {1:d}" };
            binding.Bindings.Add(new Binding("DocumentNumber"));
            binding.Bindings.Add(new Binding("DocumentDate"));
            text.SetBinding(TextBlock.TextProperty, binding);
            Content = text;
        }
    }
}
