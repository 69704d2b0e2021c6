/*
 * Code-behind for a WPF user control holding the folding-carton inner editable list of row
 * quantities. It only loads its XAML and sets no DataContext of its own.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Data.Entity;

namespace ERP.Core.UserControls.QualityCatalogRows.QualityCatalogQualityRows.FoldingCarton
{
    public partial class FoldingCartonQualityCatalogRowQuantitiesInnerEditableList : System.Windows.Controls.UserControl
    {
        #region Constructor
        public FoldingCartonQualityCatalogRowQuantitiesInnerEditableList()
        {
            InitializeComponent();
        }
        #endregion
    }
}
