/*
 * Code-behind for an exporter control that only loads its XAML and sets no data context of its
 * own.
 */
namespace ERP.Core.UserControls.Exporter
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for BaseExporter.xaml
    /// </summary>
    public partial class BaseExporter : UserControl, DynaUserControl
    {
        public BaseExporter()
        {
            this.InitializeComponent();
        }
    }
}
