namespace ERP.Core.UserControls.SheetsCatalogsView
{
    using ERP.Core.UserControls.Styles.Components;
    using ERP.Core.ViewModels.SheetsCatalogs;
    using System.Windows.Controls;

    /// <summary>
    /// Windows to show full list of SheetsCatalog row formats
    /// </summary>
    public partial class SheetsCatalogRowFormatsViewList : UserControl
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="SheetsCatalogRowFormatsViewList" /> class.
        /// </summary>
        public SheetsCatalogRowFormatsViewList()
        {
            // No DataContext is set here, so the row formats list binds to whatever context it
            // inherits or is given.
            InitializeComponent();
        }
    }
}
