namespace ERP.Core.UserControls.QualityCatalogRows.FoldingCarton
{
    using System.Windows.Controls;
    using ERP.Core.Models;
    using ERP.Core.ViewModels;

    /// <summary>
    ///     Interaction logic for FoldingCartonQualityCatalogQualityRowEdit.xaml.
    /// </summary>
    public partial class FoldingCartonQualityCatalogQualityRowEdit : UserControl, DynaUserControl
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="FoldingCartonQualityCatalogQualityRowEdit"/> class.
        /// </summary>
        public FoldingCartonQualityCatalogQualityRowEdit()
        {
            // Without arguments this constructor leaves DataContext to inheritance from the parent
            // element.
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FoldingCartonQualityCatalogQualityRowEdit"/> class.
        /// </summary>
        /// <param name="innerEditableListViewModel">
        /// The <see cref="FoldingCartonQualityCatalogQualityRowsInnerEditableListViewModel"/> instance.
        /// </param>
        /// <param name="model">
        /// The <see cref="QualityCatalogQualityRowModel"/> instance.
        /// </param>
        public FoldingCartonQualityCatalogQualityRowEdit(FoldingCartonQualityCatalogQualityRowsInnerEditableListViewModel innerEditableListViewModel, QualityCatalogQualityRowModel model)
        {
            // DataContext precedes InitializeComponent so bindings find the folding-carton edit
            // view model immediately. The shared quality row model type is passed through.
            this.DataContext = new FoldingCartonQualityCatalogQualityRowEditViewModel(innerEditableListViewModel, model);

            this.InitializeComponent();
        }
    }
}
