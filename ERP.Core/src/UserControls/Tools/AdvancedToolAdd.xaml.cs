/*
 * Code-behind for the advanced tool add view, which only loads its markup.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.Tools
{
	public partial class AdvancedToolAdd : UserControl, DynaUserControl
	{
		public AdvancedToolAdd()
		{
			this.InitializeComponent();
		}
	}
}
