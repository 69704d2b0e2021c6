/*
 * Shows the finals for one production order row. The row id is passed to the constructor and goes
 * into a new view model, which is assigned before the XAML loads so the bindings find it when they
 * are created.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.Finals
	{
		/// <summary>
		/// Lógica de interacción para ProductionFinalsViewer.xaml
		/// </summary>
		public partial class ProductionFinalsViewer: UserControl
			{
				#region Constructors

				public ProductionFinalsViewer(int productionOrderRowId)
					{
						DataContext = new ViewModels.Finals.ProductionFinalsViewerViewModel(productionOrderRowId);

						InitializeComponent();
					}

				#endregion Constructors
			}
	}
