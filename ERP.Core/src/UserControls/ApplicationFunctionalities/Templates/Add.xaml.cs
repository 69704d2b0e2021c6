using System.Windows.Controls;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates
{
    /// <summary>
    /// Interaction logic for Add.xaml
    /// </summary>
    public partial class Add : ContentPresenterTemplate
    {
        /// <summary>
        /// Never chosen by BuildContentPresenterTemplate; "Add" screens use the Custom frame.
        /// </summary>
        public Add()
        {
            InitializeComponent();
        }
    }
}
