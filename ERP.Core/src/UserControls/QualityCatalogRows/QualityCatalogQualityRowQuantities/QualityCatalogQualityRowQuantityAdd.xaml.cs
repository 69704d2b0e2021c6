namespace ERP.Core.UserControls.QualityCatalogRows.QualityCatalogQualityRowQuantities
{
    using System.Windows.Controls;
    using ERP.Core.Models;
    using ERP.Core.ViewModels;
    using ERP.Core.ViewModels.QualityCatalogRows.QualityCatalogQualityRowQuantities;
    using ERP.Database;

    /// <summary>
    /// Interaction logic for QualityCatalogQualityRowQuantityAdd.xaml.
    /// </summary>
    public partial class QualityCatalogQualityRowQuantityAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QualityCatalogQualityRowQuantityAdd"/> class.
        /// </summary>
        public QualityCatalogQualityRowQuantityAdd()
        {
            // Only the markup is loaded; no view model is supplied by this constructor.
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QualityCatalogQualityRowQuantityAdd"/> class.
        /// </summary>
        /// <param name="innerEditableListViewModel">The InnerEditableListViewModel.</param>
        /// <param name="entityModel">The EntityModel.</param>
        public QualityCatalogQualityRowQuantityAdd(BaseInnerEditableListViewModel<QualityCatalogQualityRowQuantityModel, QualityCatalogQualityRowQuantity> innerEditableListViewModel, QualityCatalogQualityRowQuantityModel entityModel)
        {
            // The constructor accepts any inner editable list view model over quantity models and
            // entities, not one concrete list type. The add view model is bound before the markup
            // loads.
            this.DataContext = new QualityCatalogQualityRowQuantityAddViewModel(innerEditableListViewModel, entityModel);

            this.InitializeComponent();
        }
    }
}
