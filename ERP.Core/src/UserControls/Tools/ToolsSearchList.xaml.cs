/*
 * Code-behind for the tool search list view. The parameterless constructor only loads the markup,
 * while the second builds a view model from a tool id and an optional host window.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;

namespace ERP.Core.UserControls.Tools
{
	/// <summary>
	/// Lógica de interacción para ToolsSearchList.xaml
	/// </summary>
	public partial class ToolsSearchList : UserControl, DynaUserControl
	{
		public ToolsSearchList()
		{
			this.InitializeComponent();
		}

		public ToolsSearchList(int toolId, DynaWindow dynaWindow = null)
		{
			// The view model is set before InitializeComponent, so bindings resolve against it on
			// first load.
			this.DataContext = new ToolsSearchListViewModel(toolId, dynaWindow);
			this.InitializeComponent();
		}
	}
}
