namespace ERP.Core.UserControls.QualityCatalogRows.FoldingCarton
{
    using System.Windows.Controls;
    using ERP.Core.Models;
    using ERP.Core.ViewModels;

    /// <summary>
    ///     Interaction logic for FoldingCartonQualityCatalogQualityRowAdd.xaml.
    /// </summary>
    public partial class FoldingCartonQualityCatalogQualityRowAdd : UserControl, DynaUserControl
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="FoldingCartonQualityCatalogQualityRowAdd"/> class.
        /// </summary>
        public FoldingCartonQualityCatalogQualityRowAdd()
        {
            // No view model is set here, so the markup binds to an inherited DataContext.
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FoldingCartonQualityCatalogQualityRowAdd"/> class.
        /// </summary>
        /// <param name="innerEditableListViewModel">
        /// The <see cref="FoldingCartonQualityCatalogQualityRowsInnerEditableListViewModel"/> instance.
        /// </param>
        /// <param name="model">
        /// The <see cref="QualityCatalogQualityRowModel"/> instance.
        /// </param>
        public FoldingCartonQualityCatalogQualityRowAdd(FoldingCartonQualityCatalogQualityRowsInnerEditableListViewModel innerEditableListViewModel, QualityCatalogQualityRowModel model)
        {
            // The folding-carton add view model becomes DataContext before the markup loads, so
            // bindings resolve to it as they are created. It receives the shared quality row model
            // type.
            this.DataContext = new FoldingCartonQualityCatalogQualityRowAddViewModel(innerEditableListViewModel, model);

            this.InitializeComponent();
        }
    }
}
