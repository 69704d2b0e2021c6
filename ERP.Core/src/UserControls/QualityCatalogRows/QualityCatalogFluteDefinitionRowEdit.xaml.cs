namespace ERP.Core.UserControls.QualityCatalogRows
{
    using System.Windows;
    using System.Windows.Controls;
    using ERP.Core.Models;
    using ERP.Core.ViewModels;

    /// <summary>
    ///     Interaction logic for QualityCatalogFluteDefinitionRowEdit.xaml.
    /// </summary>
    public partial class QualityCatalogFluteDefinitionRowEdit : UserControl, DynaUserControl
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="QualityCatalogFluteDefinitionRowEdit"/> class.
        /// </summary>
        public QualityCatalogFluteDefinitionRowEdit()
        {
            // With no view model created here, this instance binds only to an inherited
            // DataContext; the two-argument constructor is the one that supplies an edit view
            // model.
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QualityCatalogFluteDefinitionRowEdit"/> class.
        /// </summary>
        /// <param name="editableListViewModel">
        /// The <see cref="QualityCatalogFluteDefinitionRowsInnerEditableListViewModel"/> instance.
        /// </param>
        /// <param name="model">
        /// The <see cref="QualityCatalogFluteDefinitionRowModel"/> instance.
        /// </param>
        public QualityCatalogFluteDefinitionRowEdit(QualityCatalogFluteDefinitionRowsInnerEditableListViewModel editableListViewModel, QualityCatalogFluteDefinitionRowModel model)
        {
            // Setting DataContext first means bindings created during InitializeComponent find the
            // edit view model at once. The list view model and row model are handed on as
            // received.
            this.DataContext = new QualityCatalogFluteDefinitionRowEditViewModel(editableListViewModel, model);

            this.InitializeComponent();
        }
    }
}
