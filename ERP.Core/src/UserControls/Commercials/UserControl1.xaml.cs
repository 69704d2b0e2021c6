using System.Windows.Controls;

namespace ERP.Core.UserControls.Commercials
{
	/// <summary>
	/// Logica di interazione per Selector.xaml
	/// </summary>
	public partial class Selector : UserControl, DynaUserControl
	{

		public Selector()
		{
			// DataContext is inherited from the hosting element.
			InitializeComponent();
		}
	}
}
