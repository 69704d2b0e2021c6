/*
 * Filter control for the machine readings report. It creates its own report view model, so each
 * instance holds its own filter state.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.MachineReadingReports.Filters
	{
		/// <summary>
		/// Lógica de interacción para MachineReadingsReportFilter.xaml
		/// </summary>
		public partial class MachineReadingsReportFilter: UserControl, DynaUserControl
			{
				#region Constructors

				public MachineReadingsReportFilter()
					{
						// The view model is assigned before InitializeComponent, so bindings in
						// the XAML resolve against it as they are created.
						DataContext = new ViewModels.MachineReadingsReportViewModel();

						InitializeComponent();
					}

				#endregion Constructors
			}
	}
