/*
 * Displays raw-material restrictions for a BOM. A view model built from that BOM becomes the data
 * context before the XAML loads.
 */
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Boms.Common
{
	/// <summary>
	/// Interaction logic for BomRawMaterialRestrictions.xaml
	/// </summary>
	public partial class BomRawMaterialRestrictions : UserControl
	{
		public BomRawMaterialRestrictions(Bom bom)
		{
			DataContext = new ViewModels.Boms.Common.BomRawMaterialRestrictionsViewModel(bom);
			InitializeComponent();
		}
	}
}
