using System.Windows.Controls;

namespace ERP.Core.UserControls.MachineReadingReports.DynamicLists
	{
		/// <summary>
		/// Lógica de interacción para MachineReadingsReportDynamicList.xaml
		/// </summary>
		public partial class MachineReadingsReportDynamicList: UserControl, DynaUserControl
			{
				#region Constructors

				/// <summary>
				/// Only loads the XAML for this machine readings report list. No DataContext is set
				/// in code, so its bindings depend on the XAML or on a context inherited from the
				/// parent.
				/// </summary>
				public MachineReadingsReportDynamicList()
					{
						InitializeComponent();
					}

				#endregion Constructors
			}
	}
