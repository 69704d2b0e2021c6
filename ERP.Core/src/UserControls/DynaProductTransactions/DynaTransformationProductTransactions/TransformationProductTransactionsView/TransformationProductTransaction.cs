/*
 * Shows one transformation document as a single line of text bound to the DataContext: its
 * DocumentNumber, two spaces, then its DocumentDate. IsReadOnly is a bindable flag that the host
 * can set on the control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaTransformationProductTransactions.TransformationProductTransactionsView
{
    /// <summary>
    /// One transformation document in the details of the transformation documents list: its number
    /// and date.
    /// </summary>
    public class TransformationProductTransaction : UserControl
    {
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(TransformationProductTransaction));

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public TransformationProductTransaction()
        {
            var text = new TextBlock();
            // The "d" format writes the date in the current culture's short date pattern without a
            // time part.
            var binding = new MultiBinding { StringFormat = "{0}  {1:d}" };
            binding.Bindings.Add(new Binding("DocumentNumber"));
            binding.Bindings.Add(new Binding("DocumentDate"));
            text.SetBinding(TextBlock.TextProperty, binding);
            Content = text;
        }
    }
}
