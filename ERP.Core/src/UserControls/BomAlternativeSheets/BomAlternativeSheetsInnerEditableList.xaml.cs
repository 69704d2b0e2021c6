/*
 * Loads the XAML for the inner editable list of BOM alternative sheets; no DataContext is assigned
 * here.
 */
namespace ERP.Core.UserControls.BomAlternativeSheets
{
    using System.Windows.Controls;
    using ERP.Core.ViewModels.BomAlternativeSheets;

    public partial class BomAlternativeSheetsInnerEditableList : DynaUserControl
    {
        public BomAlternativeSheetsInnerEditableList()
        {
            this.InitializeComponent();
        }
    }
}
