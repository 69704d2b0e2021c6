namespace ERP.Core.UserControls.QualityCatalogRows
{
    using System.Windows;
    using System.Windows.Controls;
    using ERP.Core.Models;
    using ERP.Core.ViewModels;

    /// <summary>
    ///     Interaction logic for QualityCatalogPaperTypeRowAdd.xaml.
    /// </summary>
    public partial class QualityCatalogPaperTypeRowAdd : UserControl, DynaUserControl
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="QualityCatalogPaperTypeRowAdd"/> class.
        /// </summary>
        public QualityCatalogPaperTypeRowAdd()
        {
            // Without a view model here, bindings use whatever DataContext is inherited from the
            // parent element.
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QualityCatalogPaperTypeRowAdd"/> class.
        /// </summary>
        /// <param name="editableListViewModel">
        /// The <see cref="QualityCatalogPaperTypeRowsInnerEditableListViewModel"/> instance.
        /// </param>
        /// <param name="model">
        /// The <see cref="QualityCatalogPaperTypeRowModel"/> instance.
        /// </param>
        public QualityCatalogPaperTypeRowAdd(QualityCatalogPaperTypeRowsInnerEditableListViewModel editableListViewModel, QualityCatalogPaperTypeRowModel model)
        {
            // The add view model is assigned before the markup loads, so its bindings attach to it
            // at once. The list view model and row model pass through unchanged.
            this.DataContext = new QualityCatalogPaperTypeRowAddViewModel(editableListViewModel, model);

            this.InitializeComponent();
        }
    }
}
