namespace ERP.Core.UserControls.QualityCatalogRows
{
    using System.Windows;
    using System.Windows.Controls;
    using ERP.Core.Models;
    using ERP.Core.ViewModels;

    /// <summary>
    ///     Interaction logic for QualityCatalogPaperTypeRowEdit.xaml.
    /// </summary>
    public partial class QualityCatalogPaperTypeRowEdit : UserControl, DynaUserControl
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="QualityCatalogPaperTypeRowEdit"/> class.
        /// </summary>
        public QualityCatalogPaperTypeRowEdit()
        {
            // No view model is built in this constructor; bindings fall back to an inherited
            // DataContext.
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QualityCatalogPaperTypeRowEdit"/> class.
        /// </summary>
        /// <param name="editableListViewModel">
        /// The <see cref="QualityCatalogPaperTypeRowsInnerEditableListViewModel"/> instance.
        /// </param>
        /// <param name="model">
        /// The <see cref="QualityCatalogPaperTypeRowModel"/> instance.
        /// </param>
        public QualityCatalogPaperTypeRowEdit(QualityCatalogPaperTypeRowsInnerEditableListViewModel editableListViewModel, QualityCatalogPaperTypeRowModel model)
        {
            // DataContext precedes InitializeComponent so bindings resolve against the edit view
            // model as soon as they are created. Both arguments are passed straight through.
            this.DataContext = new QualityCatalogPaperTypeRowEditViewModel(editableListViewModel, model);

            this.InitializeComponent();
        }
    }
}
