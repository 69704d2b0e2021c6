using ERP.Core.Interfaces;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ContainersView
{
	/// <summary>
	/// Logica di interazione per DimensionsFilter.xaml
	/// </summary>
	public partial class DimensionsFilter : UserControl, DynaUserControl
	{
        /// <summary>
        /// DimensionsFilter constructor
        /// </summary>
        public DimensionsFilter()
        {
            // No DataContext is set here, so it comes from the hosting element.
            InitializeComponent();
        }
    }
}
